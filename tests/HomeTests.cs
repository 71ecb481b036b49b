/*
 * Plays the home scene, SceneIntro, as a user would: the chosen avatar's intro cutscene and how it
 * is skipped, avatar choice gated on mission one's completion, the Run button loading a mission
 * with the avatar's loading image, settings and credits panels with volumes that are applied and
 * saved, the rate prompt from the fifth launch, the link, exit and quit buttons, leaderboards
 * after sign-in, and sharing. Saved preferences are seeded in each Play's before action, which
 * runs before the scene loads, so the scene reads them as it starts.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class HomeTests
    {
        [Fact]
        public void TheChosenAvatarsIntroPlaysThenTheHomePanelAndItsMusic()
        {
            // Avatar 2 plays the young_athreya_intro camera state; the home panel is still hidden
            // at 1 s and shown by 10 s, with SethuSet and the HomeLoop music.
            Play play = new Play("SceneIntro", true, () => PlayerPrefs.SetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 2));
            play.Run("wait 1");
            Assert.Equal("young_athreya_intro", Play.State("IntroCamera"));
            Assert.False(Play.Active("PanelHome"));
            play.Run("wait 9");
            Assert.True(Play.Active("PanelHome"));
            Assert.True(Play.Active("SethuSet"));
            Assert.Equal("HomeLoop", Play.Music);
        }

        [Fact]
        public void ATapOrASecondVisitSkipsTheIntro()
        {
            // With nothing saved, a tap two seconds in skips straight to home; the camera state is
            // mani_intro. Once PREFS_PLAY_INTRO is 1, home shows without any tap.
            Play play = new Play("SceneIntro", true);
            play.Run("wait 2", "tap");
            Assert.Equal("mani_intro", Play.State("IntroCamera"));
            Assert.True(Play.Active("PanelHome"));
            Assert.Equal("HomeLoop", Play.Music);

            play = new Play("SceneIntro", true, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 0.1");
            Assert.True(Play.Active("PanelHome"));
            Assert.Equal("HomeLoop", Play.Music);
        }

        [Fact]
        public void SethuCannotRunUntilMissionOneIsComplete()
        {
            Play play = new Play("SceneIntro", false, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            // With clock_parts_collected unset, choosing avatar 2 shows SethuSet but hides Run and
            // shows the unlock notice; avatar 1 brings Run back and hides the notice.
            play.Run("wait 0.1", "click Avatar2");
            Assert.True(Play.Active("SethuSet"));
            Assert.False(Play.Active("ManiSet"));
            Assert.False(Play.Active("Run"));
            Assert.True(Play.Active("SethuUnlockNotice"));
            play.Run("click Avatar1");
            Assert.True(Play.Active("Run"));
            Assert.False(Play.Active("SethuUnlockNotice"));

            // With clock_parts_collected at 1, avatar 2 keeps Run visible. The Play object is not
            // kept because the checks use the static helpers, which search the current scene.
            new Play("SceneIntro", false, () => { PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1); PlayerPrefs.SetInt("clock_parts_collected", 1); })
                .Run("wait 0.1", "click Avatar2");
            Assert.True(Play.Active("Run"));
        }

        [Fact]
        public void RunLoadsTheFirstMissionWithTheAvatarsImageOrTheSecondOnceThePartsAreCollected()
        {
            Play play = new Play("SceneIntro", false, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 0.1", "click Run");
            // The loading image's sprite and the LevelLoader's "Show" state are set at the click;
            // the mission scene is there 1.1 s later.
            Assert.Equal("aathraya_old", Play.Find<Image>("LoadImage").sprite.name);
            Assert.Equal("Show", Play.State("LevelLoader"));
            play.Run("wait 1.1");
            Assert.NotNull(Play.Find<Mission1>());
            // Going from home to a mission keeps PREFS_PLAY_INTRO at 1.
            Assert.Equal(1, PlayerPrefs.GetInt("PREFS_PLAY_INTRO", 0));

            play = new Play("SceneIntro", false, () => { PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1); PlayerPrefs.SetInt("clock_parts_collected", 1); });
            play.Run("wait 0.1", "click Avatar2", "click Run");
            Assert.Equal("aathraya_young", Play.Find<Image>("LoadImage").sprite.name);
            play.Run("wait 1.1");
            Assert.NotNull(Play.Find<Mission2>());
            // With the parts collected, avatar 2 loads Mission2 with the young image and saves 2
            // as PREFS_CUR_SELECTED_AVATAR.
            Assert.Equal(2, PlayerPrefs.GetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 0));
        }

        [Fact]
        public void SettingsAndCreditsSwitchPanelsAndTheVolumesApplyAndAreSaved()
        {
            Play play = new Play("SceneIntro", true, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 0.1", "click Settings");
            Assert.True(Play.Active("PanelSettings"));
            Assert.False(Play.Active("PanelHome"));
            play.Run("click Credits");
            Assert.True(Play.Active("PanelCredits"));
            // "set" moves the named slider; the volumes are then read from the sources tagged sfx
            // and bgm.
            play.Run("click CloseCredits", "set SFXVolume 0.3", "set BGMVolume 0.6", "click CloseSettings");
            Assert.True(Play.Active("PanelHome"));
            Assert.Equal(0.3f, GameObject.FindGameObjectWithTag("sfx").GetComponent<AudioSource>().volume);
            Assert.Equal(0.6f, GameObject.FindGameObjectWithTag("bgm").GetComponent<AudioSource>().volume);
            // Saving writes PlayerPrefs.txt in this play's folder. The next Play's before action
            // copies it under a relative name, which lands in the new folder because the
            // constructor has already made that folder current.
            PlayerPrefs.Save();

            new Play("SceneIntro", true, () => System.IO.File.Copy(System.IO.Path.Combine(play.Folder, "PlayerPrefs.txt"), "PlayerPrefs.txt"))
                .Run("wait 0.1");
            // The second launch loads the saved volumes, so the bgm source starts at 0.6 without
            // touching any slider.
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("PREFS_SFX_VOL"));
            Assert.Equal(0.6f, GameObject.FindGameObjectWithTag("bgm").GetComponent<AudioSource>().volume);
        }

        /// <summary>
        /// A saved play count of 4 makes this launch the fifth; rated chooses whether the game
        /// already counts as rated.
        /// </summary>
        static Play FifthLaunch(bool rated = false)
        {
            return new Play("SceneIntro", false, () =>
            {
                PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1);
                PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 4);
                PlayerPrefs.SetInt(GameData.PREFS_IS_RATED, rated ? 1 : 0);
            });
        }

        [Fact]
        public void TheRatePanelComesFromTheFifthLaunchUnlessRatedAndOpensTheMarketOrAMail()
        {
            Play play = FifthLaunch();
            play.Run("wait 11.1");
            // At 11.1 s the rate panel is shown in place of home.
            Assert.True(Play.Active("PanelRateUs"));
            Assert.False(Play.Active("PanelHome"));
            play.Run("click Rate");
            // Rate opens the store page, saves rated as 1 and returns home; Feedback opens a mail,
            // closes the panel and leaves rated at 0.
            Assert.Contains("OpenURL: market://details?id=com.valravel.athreyarun24", play.Log);
            Assert.Equal(1, PlayerPrefs.GetInt(GameData.PREFS_IS_RATED, 0));
            Assert.True(Play.Active("PanelHome"));

            play = FifthLaunch();
            play.Run("wait 11.1", "click Feedback");
            Assert.Contains("OpenURL: mailto:feedback@studio.example?subject=24 - ATHREYA RUN: Feedback&body=", play.Log);
            Assert.False(Play.Active("PanelRateUs"));
            Assert.Equal(0, PlayerPrefs.GetInt(GameData.PREFS_IS_RATED, 0));

            // Once rated, the fifth launch shows no rate panel.
            FifthLaunch(rated: true).Run("wait 11.1");
            Assert.False(Play.Active("PanelRateUs"));
        }

        [Fact]
        public void TheLinkButtonOpensItsUrlAndEscapeOpensTheExitPanelWhoseExitQuits()
        {
            Play play = new Play("SceneIntro", false, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 0.1", "click MoreGames");
            Assert.Contains("OpenURL: " + GameData.proURL, play.Log);
            // Escape on home opens the exit panel; CloseExit goes back to home, and Exit quits the
            // game.
            play.Run("key Escape");
            Assert.True(Play.Active("PanelExit"));
            play.Run("click CloseExit");
            Assert.True(Play.Active("PanelHome"));
            play.Run("key Escape", "click Exit");
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void LeaderboardsShowOnlyOnceSignedInAtTheStart()
        {
            Play play = new Play("SceneIntro", false, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            play.Run("wait 0.1", "click Leaderboards", "click ShowLeaderboard", "click Achievements");
            // Without the splash's sign-in, none of the three buttons logs any games-service
            // "Show" call.
            Assert.DoesNotContain("GPGS Show", play.Log);

            // No scene is loaded here; the splash objects are built directly, and 30 s of waiting
            // must cover the splash's sign-in and its way to home.
            play = new Play(before: () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            Engine.Build(Scenes.SplashObjects);
            play.Run("wait 30", "click Leaderboards", "click ShowLeaderboard", "click Achievements");
            // Exactly two of the clicks show all leaderboards, and the achievements view is shown
            // as well.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(play.Log, "GPGS ShowAllLeaderboards").Count);
            Assert.Contains("GPGS ShowAchievements", play.Log);
        }

        [Fact]
        public void ShareStartsATextShareIntent()
        {
            Play play = new Play("SceneIntro", false, () => PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 1));
            // Both share buttons are pressed, and the log must hold two text/plain send intents,
            // each with its subject, the second one also with its text.
            play.Run("wait 0.1", "click Share", "click StoreShare");
            Assert.Contains("startActivity(android.content.Intent [setAction(android.intent.action.SEND), setType(text/plain), "
                + "putExtra(android.intent.extra.SUBJECT, High School Car Parking)", play.Log);
            Assert.Contains("putExtra(android.intent.extra.SUBJECT, 24 ATHREYA RUN), putExtra(android.intent.extra.TEXT, Enjoy the Official game", play.Log);
        }
    }
}
