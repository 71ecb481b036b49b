using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh player in its own working folder, with the scene a test needs loaded.</summary>
    public class Play
    {
        public string Folder { get; }

        public Play(string scene = null, bool managers = false, Action<Play> before = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Directory.SetCurrentDirectory(Folder);
            Engine.Reset();
            Scenes.Register();
            before?.Invoke(this);
            if (managers) Engine.Build(Scenes.Managers);
            if (scene != null) SceneManager.LoadScene(scene);
        }

        public string Run(params string[] commands)
        {
            return string.Concat(commands.Select(Commands.Execute));
        }

        public string Show() { return Commands.Show(); }

        public string Log
        {
            get { string p = Path.Combine(Folder, "Player.log"); return File.Exists(p) ? File.ReadAllText(p) : ""; }
        }

        public static T Find<T>(string name = null) where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
        }
    }
}
