/*
 * Gives each test a new player: a new temp folder made the working directory, a reset engine, the
 * game's static state put back, scenes registered, an optional before action to seed saved
 * preferences, optional managers and a scene. Run sends text commands to Commands.Execute in
 * order; Log reads Player.log from the folder; the static helpers search the live scene for
 * components by name. Tests run one at a time because they share the working directory and the
 * engine's static state.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh player in its own working folder, with the scene a test needs loaded.</summary>
    public class Play
    {
        public string Folder { get; }

        public Play(string scene = null, bool managers = false, Action before = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // The working directory changes before the before action runs, so relative paths it
            // uses, such as a copied PlayerPrefs.txt, land in this folder.
            Directory.SetCurrentDirectory(Folder);
            Engine.Reset();
            // The game's static state, as a fresh process has it.
            Ground.GroundCount = 0;
            Ground.EnableAllObstacles(true);
            Ground.EnableAllPowerUps(true);
            AnimationTrigger.Enable = true;
            Collectible.AttractToPlayer(Collectible.CollectibleType.Coin, null, false);
            Scenes.Register();
            // The before action runs after reset and registration but before the managers and the
            // scene, so the preferences it writes are there when they start.
            before?.Invoke();
            if (managers) Engine.Build(Scenes.Managers);
            if (scene != null) SceneManager.LoadScene(scene);
        }

        /// <summary>A mission run behind its tutorial slides, with the managers alive.</summary>
        public static Play Mission(int mission, Action before = null)
        {
            return new Play("Mission_" + mission, true, () =>
            {
                PlayerPrefs.SetInt("mission_1_tutorial", 1);
                PlayerPrefs.SetInt("mission_2_tutorial", 1);
                PlayerPrefs.SetInt(Mission2.MISSION2_INTRO_PLAYED_PLAYER_PREF, 1);
                before?.Invoke();
            });
        }

        /// <summary>
        /// Commands run in the order given, and their results are joined with no separator.
        /// </summary>
        public string Run(params string[] commands) { return string.Concat(commands.Select(Commands.Execute)); }

        /// <summary>Mission 1's swipe tutorial at the start of each run, each hint answered.</summary>
        public void PassSwipeTutorial()
        {
            Run("wait 9", "swipe left", "wait 0.5", "swipe right", "wait 0.5", "swipe up", "wait 1", "swipe down", "wait 2");
        }

        public string Log
        {
            // Gives an empty string until the game has written a log file.
            get { string p = Path.Combine(Folder, "Player.log"); return File.Exists(p) ? File.ReadAllText(p) : ""; }
        }

        public static T Find<T>(string name = null) where T : Component
        {
            // Returns the first component of the type, with the given name if one is passed, or
            // null when none is found.
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
        }

        public static string Text(string name) { return Find<Text>(name)?.text; }
        /// <summary>
        /// Text and State give null when nothing by that name is found; Active is true whenever any
        /// Transform with the name is found.
        /// </summary>
        public static string State(string name) { return Find<Animator>(name)?.state; }
        public static bool Active(string name) { return Find<Transform>(name) != null; }
        public static Vector3 PlayerPosition { get { return GameObject.FindGameObjectWithTag("Player").transform.position; } }
        public static string Music { get { return GameObject.FindGameObjectWithTag("bgm").GetComponent<AudioSource>().clip?.name; } }
    }
}
