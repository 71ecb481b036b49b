/*
 * Drives the game's ad, social, games-service, video and storage integrations and the runner
 * sample through the host: whether the home intro asks for an interstitial given the play count
 * and the ads-removed flag, banner calls, button presses on the Facebook and games-service sample
 * scenes, the full-screen teaser, the scene that deletes saved data, and the runner's cars and
 * chunks. Most checks read Player.log in the test's own folder and match exact lines, where a
 * string joined by "\n" also fixes the lines' order and requires them to follow one another.
 */
using System.Linq;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ExampleTests
    {
        [Fact]
        public void TheHomeIntroAsksForAnInterstitialAfterThreePlaysUnlessAdsAreRemoved()
        {
            // A play count of 3 loads an interstitial by the time 11 s have passed; 3 with
            // IAP_ADS_REMOVED set, or a count of 2, does not. Every new Play has its own folder,
            // so no run sees another's saved values.
            Play play = new Play("SceneIntro", true, () => PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 3));
            play.Run("wait 11");
            Assert.Contains("AdmobAd.LoadInterstitialAd", play.Log);

            play = new Play("SceneIntro", true, () => { PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 3); PlayerPrefs.SetInt("IAP_ADS_REMOVED", 1); });
            play.Run("wait 11");
            Assert.DoesNotContain("AdmobAd.LoadInterstitialAd", play.Log);

            play = new Play("SceneIntro", true, () => PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, 2));
            play.Run("wait 11");
            Assert.DoesNotContain("AdmobAd.LoadInterstitialAd", play.Log);
        }

        [Fact]
        public void BannersAreLoadedRefreshedAndShown()
        {
            Play play = new Play(managers: true);
            // No scene is loaded; the calls go to the manager singleton that managers: true
            // builds.
            AdManagerScript.instance.ShowAdmobBannerAd();
            AdManagerScript.instance.ShowAdmobThinBannerAd(2);
            play.Run("wait 0.1");
            // Enable, load, refresh and show must be logged one after another in this order for
            // the plain banner; the thin banner with argument 2 is logged as a SmartBanner at the
            // top.
            Assert.Contains("AdmobAd.EnableAd\nAdmobAd.LoadBannerAd(Banner, Bottom)\nAdmobAd.RefreshBannerAd\nAdmobAd.ShowBannerAd", play.Log);
            Assert.Contains("AdmobAd.LoadBannerAd(SmartBanner, Top)", play.Log);
        }

        [Fact]
        public void TheFacebookExampleLogsItsAppEventAndShowsAppLinkResults()
        {
            Play play = new Play("FacebookExample");
            play.Run("click Log FB App Event");
            // The app event is logged with its name and its parameter dictionary, and the sample's
            // log view then writes its own line.
            Assert.Contains("FB.LogAppEvent(fb_mobile_achievement_unlocked) {fb_description=Clicked 'Log AppEvent' button}", play.Log);
            Assert.Contains("LogView: You may see results showing up at https://www.facebook.com/analytics/YOUR_FACEBOOK_APP_ID", play.Log);
            play.Run("click Get App Link", "click Fetch Deferred App Link");
            // Each result line must come directly after the call it answers; the app link result
            // carries an empty url and did_complete true.
            Assert.Contains("FB.GetAppLink\nLogView: Result: {\"url\":\"\",\"did_complete\":true}", play.Log);
            Assert.Contains("FB.Mobile.FetchDeferredAppLinkData\nLogView: Result:", play.Log);
        }

        [Fact]
        public void TheGamesServiceTestScreenMakesEachCall()
        {
            Play play = new Play("GPGSTest");
            play.Run("click Submit Score");
            // Before Login, the same Submit Score button is refused; after signing in it submits
            // 100 to the leaderboard.
            Assert.Contains("GPGS SubmitScore: not signed in", play.Log);
            play.Run("click Login", "click IsUserLoggedIn", "click Submit Score", "click Unlock Achievement", "click Increment Achievement",
                "click Start QuickGame", "click Send Reliable Message", "click Broadcast Unreliable Message",
                "click Save Data to the Cloud", "click Load Data from the Cloud", "click Show All Leaderboards", "click Leave Room", "click Send Reliable Message");
            string log = play.Log;
            Assert.Contains("IsUserLoggedIn: True", log);
            Assert.Contains("GPGS SubmitScore(your_leaderboard_id, 100)", log);
            Assert.Contains("GPGS UnlockAchievement(achievement_id_to_be_unlocked)", log);
            Assert.Contains("GPGS IncrementAchievement(achievement_id_to_be_incremented, 1): 1 steps", log);
            Assert.Contains("GPGS StartQuickGame: room1 with p_local, p_opponent1", log);
            Assert.Contains("GPGS reliable message to p_opponent1 in room1: 8 bytes", log);
            Assert.Contains("GPGS unreliable message to all in room1: 8 bytes", log);
            Assert.Contains("GPGS LoadDataFromCloud(slot 0): 1,2,3,4,5,6,7,8", log);
            Assert.Contains("GPGS ShowAllLeaderboards: [your_leaderboard_id: 100]", log);
            // Send Reliable Message is clicked once before Leave Room and once after, and only one
            // match is allowed, so nothing is sent after leaving the room. The unreliable
            // broadcast reads "to all" and does not match.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "reliable message to p_opponent1"));
            play.Run("key Escape");
            // Escape on this sample scene ends the game.
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void TheTeaserPlaysFullScreen()
        {
            Play play = new Play("Video");
            play.Run("wait 0.1");
            Assert.Contains("PlayFullScreenMovie: 24Teaser.mp4 full screen, CancelOnInput", play.Log);
        }

        [Fact]
        public void ClearingSavedDataLeavesNoValue()
        {
            // Save is called so that the values are stored before the DeleteAll scene is loaded.
            Play play = new Play(before: () => { PlayerPrefs.SetInt("coins", 500); PlayerPrefs.SetFloat("PREFS_BGM_VOL", 0.5f); PlayerPrefs.Save(); });
            UnityEngine.SceneManagement.SceneManager.LoadScene("DeleteAll");
            play.Run("wait 0.1");
            Assert.Equal(0, PlayerPrefs.GetInt("coins"));
            // The default of 1 comes back instead of the saved 0.5, which shows that the key is
            // gone and not merely set to zero.
            Assert.Equal(1f, PlayerPrefs.GetFloat("PREFS_BGM_VOL", 1f));
        }

        [Fact]
        public void RunnerCarsArePlacedAtRandomAndMoveWithTheSceneWhileChunksPastTheirEndGo()
        {
            Play play = new Play("Runner");
            play.Run("wait 0.1");
            Runner_Car[] cars = Object.FindObjectsOfType<Runner_Car>();
            // Every car starts between z 130 and 240, and at least two cars have different x.
            Assert.All(cars, car => Assert.InRange(car.transform.position.z, 130f, 240f));
            Assert.True(cars.Select(car => car.transform.position.x).Distinct().Count() > 1);
            float carZ = cars[0].transform.position.z, chunkZ = Play.Find<Runner_Chunk>("Chunk1").transform.position.z;
            play.Run("wait 1");
            // In one second the chunk moves back between 9 and 11 units; a car moves between 18
            // and 66 units, from twice the lower bound to six times the upper one.
            Assert.InRange(chunkZ - Play.Find<Runner_Chunk>("Chunk1").transform.position.z, 9f, 11f);
            Assert.InRange(carZ - cars[0].transform.position.z, 2 * 9f, 6 * 11f);
            play.Run("wait 9");
            // After ten seconds Chunk0 is gone while Chunk1 is still there.
            Assert.False(Play.Active("Chunk0"));
            Assert.True(Play.Active("Chunk1"));
        }
    }
}
