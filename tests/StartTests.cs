/*
 * Checks start-up: Program.Main ending at the expiry check and quitting, the splash scene fading
 * its images, starting the music, clearing the intro pref and loading the home scene, and the
 * loading screen fading in before loading its level.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartEndsAtTheExpiryCheck()
        {
            Play play = new Play();
            Program.Main();
            // Program.Main must log an expired message and leave Engine.HasQuit set.
            Assert.Contains("expired", play.Log);
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void TheSplashFadesItsImagesStartsTheMusicAndLoadsTheHomeScene()
        {
            Play play = new Play(before: () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            Engine.Build(Scenes.SplashObjects);
            play.Run("wait 1.5");
            Assert.InRange(Play.Find<UnityEngine.UI.Image>("Splash1").color.a, 0.5f, 1.5f);
            play.Run("wait 5");
            Assert.Equal("GameIntro", Play.Music);
            // The default of 1 passed to GetInt makes a missing key fail this check, so the splash
            // must actively write 0.
            Assert.Equal(0, PlayerPrefs.GetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 13");
            Assert.NotNull(Play.Find<IntroSceneManager>());
            Assert.Contains("GPGS Login", play.Log);
            Assert.Contains("FB.Init\nFB.ActivateApp", play.Log);
        }

        [Fact]
        public void TheLoadingScreenFadesInAndLoadsItsLevel()
        {
            Play play = new Play("Loading");
            play.Run("wait 1");
            Assert.InRange(Play.Find<UnityEngine.UI.Image>("LoadingImage").color.a, 0.2f, 1f);
            play.Run("wait 1.6");
            Assert.NotNull(Play.Find<IntroSceneManager>());
        }
    }
}
