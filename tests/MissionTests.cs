/*
 * Runs missions one and two, mostly through Play.Mission, which marks their tutorials and the
 * mission-two intro as done, and checks the outcomes of play: game-over panels with score, coins,
 * distance and parts, the clock-parts pause menu and its countdown, the last part completing
 * mission one and time travel into mission two, health draining, the coin-priced power booster,
 * time travel on a full battery, tutorials shown on the first run only, and music and effects per
 * scene, character and sound settings. Many waits are loops that poll in fixed steps up to a cap,
 * because the moment an event happens depends on the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Env = EnvironmentController.Environment;
using Character = CharacterController.Character;

namespace Tests
{
    public class MissionTests
    {
        /// <summary>
        /// Both are looked up on every use, so after a reload they return the new scene's
        /// controllers; the NotSame check after PlayAgain depends on this.
        /// </summary>
        static GameController Game { get { return Play.Find<GameController>(); } }
        static PlayerController Player { get { return Play.Find<PlayerController>(); } }

        /// <summary>
        /// Hitting a Block obstacle is triggered directly instead of by steering into one, then 5.5
        /// s pass for the crash to play out.
        /// </summary>
        static void Crash(Play play)
        {
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            play.Run("wait 5.5");
        }

        [Fact]
        public void MissionTwoGameOverShowsScoresCoinsDistanceAndTheLoserTeaser()
        {
            // Saved highscore 50 and coins 7; twelve seconds of running must score above 50, so a
            // new high score is expected.
            Play play = Play.Mission(2, () => { PlayerPrefs.SetInt("highscore", 50); PlayerPrefs.SetInt("coins", 7); });
            play.Run("wait 12");
            Crash(play);
            play.Run("wait 2");
            Assert.True(Play.Active("GameOverPanel"));
            // The score label is text, a colon, then the number; int.Parse accepts the spaces left
            // around the part after the split.
            int score = int.Parse(Play.Text("Score").Split(':')[1]);
            Assert.True(score > 50);
            Assert.Equal("HighScore : " + score, Play.Text("HighScore"));
            Assert.True(Play.Find<Animator>("GameOverPanel").GetBool("highscore"));
            Assert.Equal(score, PlayerPrefs.GetInt("highscore"));
            Assert.True(int.Parse(Play.Text("RunDistance")) > 10);
            // The total is the saved 7 plus this run's coins: 12 collected would show "19".
            Assert.Equal((7 + int.Parse(Play.Text("CoinsCollected"))).ToString(), Play.Text("TotalCoins"));
            Assert.True(Play.Active("ManiLoserTeaser"));
            Assert.False(Play.Active("SethuLoserTeaser"));
            Assert.Equal("Result", Play.Music);
            GameController ended = Game;
            play.Run("click PlayAgain", "wait 1.1");
            Assert.NotNull(Play.Find<Mission2>());
            Assert.NotSame(ended, Game);
        }

        [Fact]
        public void MissionOneGameOverShowsThePartsCollectedAndWhatIsLeft()
        {
            // Part index 20 shows "20/24" and asks for 24 - 20 = 4 more parts.
            Play play = Play.Mission(1, () => PlayerPrefs.SetInt("clock_parts_index", 20));
            play.Run("wait 1");
            Crash(play);
            play.Run("wait 2");
            Assert.Equal("20/24", Play.Text("TotalPartsCollected"));
            Assert.Equal("Just 4 part(s) needed to\n build the time travel watch!!", Play.Text("MissionNotice"));
            play.Run("click CollectionHome", "wait 1.1");
            Assert.NotNull(Play.Find<IntroSceneManager>());
        }

        [Fact]
        public void TheClockPartsMenuTicksTheCollectedPartsThenCountsDownToContinue()
        {
            // Part index 5: Tick5 is shown and Tick6 is not. The shield is picked up first so that
            // its timer can be checked after the menu.
            Play play = Play.Mission(1, () => PlayerPrefs.SetInt("clock_parts_index", 5));
            play.PassSwipeTutorial();
            Game.PlayerHitCollectible(Collectible.CollectibleType.Shield);
            play.Run("click ClockParts");
            Assert.Equal("show", Play.State("ClockPartsPanel"));
            Assert.Equal("5/24", Play.Text("PartsCount"));
            Assert.True(Play.Active("Tick5"));
            Assert.False(Play.Active("Tick6"));
            Assert.Equal(GameState.GamePaused, GameController.gameState);
            play.Run("click ClockPartsContinue", "wait 2");
            // Two seconds after Continue the countdown reads "1", and 1.1 s later the game is
            // running again with the panel closed.
            Assert.Equal("1", Play.Text("ClockPartsCountdownText"));
            play.Run("wait 1.1");
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            Assert.False(Play.Active("ClockPartsPanel"));
            // The shield's eight seconds resume where the menu stopped them: under five are left.
            play.Run("wait 3.1");
            Assert.Equal("blink", Play.State("ManiShield"));
        }

        [Fact]
        public void TheLastClockPartCompletesTheMissionAndTimeTravelLeadsToMissionTwo()
        {
            // Index 23 leaves one part. Pressing FixWatchButton before the mission is complete
            // does not start the fall; the loop then polls for up to 60 × 0.5 = 30 s for the
            // complete panel.
            Play play = Play.Mission(1, () => PlayerPrefs.SetInt("clock_parts_index", 23));
            play.PassSwipeTutorial();
            play.Run("click FixWatchButton", "wait 0.1");
            Assert.NotEqual("time_travel_fall", Play.State("Mani"));
            for (int i = 0; i < 60 && !Play.Active("MissionCompletePanel"); i++) play.Run("wait 0.5");
            Assert.Equal("show", Play.State("MissionCompleteMenu"));
            Assert.Equal(1, PlayerPrefs.GetInt("clock_parts_collected"));
            play.Run("click MissionComplete");
            // After completion the FixWatch animator's "show" is set; pressing the button now
            // starts Mani's time_travel_fall, and Mission2 is loaded 1.1 s later.
            Assert.True(Play.Find<Animator>("FixWatch").GetBool("show"));
            play.Run("click FixWatchButton", "wait 0.1");
            Assert.Equal("time_travel_fall", Play.State("Mani"));
            play.Run("wait 1.1");
            Assert.NotNull(Play.Find<Mission2>());
        }

        [Fact]
        public void MissionTwosFirstVisitTravelsThroughTheTunnelToSethu()
        {
            // Only the tutorial flag is set, so the first-visit intro runs: Mani with the tunnel
            // camera at first, Sethuraman with his music after 4 s, and the intro flag saved as 1.
            Play play = new Play("Mission_2", true, () => PlayerPrefs.SetInt("mission_2_tutorial", 1));
            play.Run("wait 0.1");
            Assert.Equal(Character.Mani, Player.CurrentCharacter.GetCharacter());
            Assert.Equal("time_travel_tunnel", Play.State("MainCamera"));
            play.Run("wait 4");
            Assert.Equal(Character.Sethuraman, Player.CurrentCharacter.GetCharacter());
            Assert.Equal("SethuLoop", Play.Music);
            Assert.Equal("appear", Play.State("SethuVillainModel"));
            Assert.Equal(1, PlayerPrefs.GetInt(Mission2.MISSION2_INTRO_PLAYED_PLAYER_PREF));
        }

        [Fact]
        public void HealthDrainsToGameOver()
        {
            Play play = Play.Mission(2);
            play.Run("wait 60");
            // After 60 s health is between half and 90 %; the loop then runs up to 100 × 5 s until
            // the game ends, when health is all but empty and the revive panel is shown.
            UnityEngine.UI.Image health = Play.Find<UnityEngine.UI.Image>("Health");
            Assert.InRange(health.fillAmount, 0.5f, 0.9f);
            for (int i = 0; i < 100 && GameController.gameState != GameState.GameEnded; i++) play.Run("wait 5");
            Assert.True(health.fillAmount <= 0.01f);
            Assert.Equal("show", Play.State("RevivePanel"));
        }

        [Fact]
        public void ThePowerBoosterTradesCoinsForCharge()
        {
            // 800 saved coins: the first press reports 750 deducted and a battery of 5. The second
            // press is not checked; after it and six seconds, a third press is refused with the
            // 250-coin notice.
            Play play = Play.Mission(2, () => PlayerPrefs.SetInt("coins", 800));
            play.Run("wait 8");
            GamePlayUI ui = Play.Find<GamePlayUI>();
            ui.OnPowerBoosterPressed();
            play.Run("wait 0.1");
            Assert.Equal("Coins deducted:750\nCharge boosted:30%", Play.Text("BottomNoticeText"));
            Assert.Equal(5, Game.Battery);
            Assert.True(Play.Active("Charge5"));
            ui.OnPowerBoosterPressed();
            play.Run("wait 6");
            ui.OnPowerBoosterPressed();
            play.Run("wait 0.1");
            Assert.StartsWith("Atleast 250 coins needed", Play.Text("BottomNoticeText"));
        }

        [Fact]
        public void AFullBatteryTimeTravelsToAnotherEnvironmentAndCharacter()
        {
            Play play = Play.Mission(2);
            // Polls for up to 120 × 0.5 = 60 s until the battery is full, when the HUD shows the
            // time-travel state.
            for (int i = 0; i < 120 && Game.Battery < GameController.MAX_BATTERY_VALUE; i++) play.Run("wait 0.5");
            Assert.Equal("time_travel_active", Play.State("HUD"));
            while (Game.HoverBoard || Game.Glider) play.Run("wait 0.5");
            // Time travel is pressed only once no hoverboard or glider is active; the loop above
            // has no cap.
            play.Run("click TimeTravel", "wait 0.1");
            Assert.Equal(Env.Tunnel, Play.Find<GroundController>().CurrentEnvironment);
            // Time travel moves to the Tunnel environment and leaves the battery at 2; 4 s later
            // the character is Sethuraman, with his music and avatar 2 saved.
            Assert.Equal(2, Game.Battery);
            play.Run("wait 4");
            Assert.Equal(Character.Sethuraman, Player.CurrentCharacter.GetCharacter());
            Assert.Equal("SethuLoop", Play.Music);
            Assert.Equal(2, PlayerPrefs.GetInt(GameData.PREFS_CUR_SELECTED_AVATAR));
        }

        [Fact]
        public void EachMissionsTutorialShowsOnItsFirstRunOnly()
        {
            // With no tutorial flags set, mission one's tutorial shows at 7.7 s and the game
            // waits; two Next clicks bring show_screen to 3, and the third hides it and starts
            // play. Restarting after that shows no tutorial.
            Play play = new Play("Mission_1", true);
            play.Run("wait 7.7");
            Assert.Equal("show", Play.State("Mission1Tutorial"));
            Assert.Equal(GameState.GameNotStarted, GameController.gameState);
            play.Run("click Mission1TutorialNext", "click Mission1TutorialNext");
            Assert.Equal(3, Play.Find<Animator>("Mission1Tutorial").Parameters.First(p => p.Key == "show_screen").Value);
            play.Run("click Mission1TutorialNext");
            Assert.Equal("hide", Play.State("Mission1Tutorial"));
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            play.Run("click Pause", "click Restart", "wait 9");
            Assert.Equal("hide", Play.State("Mission1Tutorial"));

            // Mission two's tutorial needs only two Next clicks to start play.
            play = new Play("Mission_2", true);
            play.Run("wait 6");
            Assert.Equal("show", Play.State("Mission2Tutorial"));
            play.Run("click Mission2TutorialNext", "click Mission2TutorialNext");
            Assert.Equal("hide", Play.State("Mission2Tutorial"));
            Assert.Equal(GameState.GameStarted, GameController.gameState);
        }

        [Fact]
        public void EachSceneAndCharacterHasItsMusicAndEffectsFollowTheSoundState()
        {
            Play play = Play.Mission(1);
            play.Run("wait 0.1");
            Assert.Equal("ManiLoop", Play.Music);
            play.Run("click Pause");
            AudioSource effects = GameObject.FindGameObjectWithTag("sfx").GetComponent<AudioSource>();
            // Pausing plays the Button clip on the sfx source.
            Assert.Equal("Button", effects.clip.name);
            Game.PlayerHitCollectible(Collectible.CollectibleType.Coin);
            play.Run("click Continue", "wait 3.5");
            play.PassSwipeTutorial();
            // Polls for up to 40 × 0.5 = 20 s until the effects source plays the ClockPart clip.
            for (int i = 0; i < 40 && effects.clip.name != "ClockPart"; i++) play.Run("wait 0.5");
            Assert.Equal("ClockPart", effects.clip.name);

            // With avatar 2 saved, mission two plays SethuLoop.
            Play.Mission(2, () => PlayerPrefs.SetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 2)).Run("wait 0.1");
            Assert.Equal("SethuLoop", Play.Music);

            // With sound and music both off, no music clip is set, and pausing leaves the sfx
            // source without a clip.
            play = Play.Mission(1, () => { PlayerPrefs.SetInt(GameData.PREFS_SOUND_STATE, 0); PlayerPrefs.SetInt(GameData.PREFS_MUSIC_STATE, 0); });
            play.Run("wait 0.1", "click Pause");
            Assert.Null(Play.Music);
            Assert.Null(GameObject.FindGameObjectWithTag("sfx").GetComponent<AudioSource>().clip);
        }
    }
}
