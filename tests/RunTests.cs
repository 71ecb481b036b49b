/*
 * Drives whole runs of the first two missions through Play's scripted commands (waits, swipes,
 * clicks, keys) and checks what results: ground movement and recycling, lanes and animation
 * states, obstacle and shield rules, collectibles, rides, and the pause and revive menus. Each
 * test starts a fresh mission with Play.Mission, and most pass the swipe tutorial before anything
 * else. Run calls advance play time, and assertions then read scene objects, animator states, UI
 * texts and PlayerPrefs. Some tests call GameController or Ground methods directly to force an
 * obstacle or collectible instead of waiting for one to come along.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Env = EnvironmentController.Environment;

namespace Tests
{
    public class RunTests
    {
        /// <summary>
        /// Both properties look the controller up again on every access, so after a restart reloads
        /// the scene they return the new scene's controllers rather than a destroyed one.
        /// </summary>
        static GroundController Grounds { get { return Play.Find<GroundController>(); } }
        static GameController Game { get { return Play.Find<GameController>(); } }

        [Fact]
        public void TheRunPlacesMovesAndRecyclesGroundsRaisesDifficultyAndCountsDistance()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            Transform holder = Play.Find<Transform>("Grounds");
            // The second ground's depth is recorded so that, one second later, it can be checked
            // to have moved more than 15 units toward negative z.
            float z = holder.GetChild(1).position.z;
            // After 45 more seconds more than 15 further grounds have been placed, yet the holder
            // still has only 3 or 4 children, so old grounds are reused rather than piling up.
            int placed = Ground.GroundCount;
            play.Run("wait 1");
            Assert.True(holder.GetChild(1).position.z < z - 15);
            play.Run("wait 45");
            Assert.True(Ground.GroundCount > placed + 15);
            Assert.InRange(holder.childCount, 3, 4);
            Assert.Equal(EnvironmentController.DifficultyLevel.Medium, Grounds.GetDifficultyLevel());
            // About 96 seconds into the run the 500 meter mark is passed: the environment becomes
            // WatchMakerStreet, the top notice reads 500m, the crossing is stored as 1 and the
            // distance text exceeds 500.
            play.Run("wait 50");
            Assert.Equal(Env.WatchMakerStreet, Grounds.CurrentEnvironment);
            Assert.Equal("500m", Play.Text("TopNoticeText"));
            Assert.Equal(1, PlayerPrefs.GetInt("CROSSED_500_METERS"));
            Assert.True(float.Parse(Play.Text("Distance")) > 500);
        }

        [Fact]
        public void SwipeHintsStopTheRunUntilTheRightSwipe()
        {
            Play play = Play.Mission(1);
            // Without the tutorial passed, the hint asks for a left swipe nine seconds in.
            play.Run("wait 9");
            Assert.Equal("swipe_left", Play.State("SwipeHints"));
            Transform intro = Play.Find<Transform>("Grounds").GetChild(0);
            float z = intro.position.z;
            // A wrong swipe does not restart movement: the intro ground keeps exactly the same z
            // after a full second.
            play.Run("swipe right", "wait 1");
            Assert.Equal(z, intro.position.z);
            // The asked-for swipe resumes movement and moves the player into the left lane, x
            // between -2.6 and -2, and the hint then asks for a right swipe.
            play.Run("swipe left", "wait 0.5");
            Assert.True(intro.position.z < z);
            Assert.InRange(Play.PlayerPosition.x, -2.6f, -2f);
            Assert.Equal("swipe_right", Play.State("SwipeHints"));
        }

        [Fact]
        public void SwipesChangeLaneJumpAndSlide()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            // Each swipe moves one lane within half a second; right lands between 2 and 2.6, and
            // left from there returns to within 0.2 of the centre.
            play.Run("swipe right", "wait 0.5");
            Assert.InRange(Play.PlayerPosition.x, 2f, 2.6f);
            play.Run("swipe left", "wait 0.5");
            Assert.InRange(Play.PlayerPosition.x, -0.2f, 0.2f);
            // At 0.3 s into a jump the player is above 0.5 and in a jump_ animator state; two
            // seconds later y is back within 0.05 of the ground.
            play.Run("swipe up", "wait 0.3");
            Assert.True(Play.PlayerPosition.y > 0.5f);
            Assert.StartsWith("jump_", Play.State("Mani"));
            play.Run("wait 2");
            Assert.InRange(Play.PlayerPosition.y, -0.05f, 0.05f);
            // No wait follows the down swipe, so the slide state must start on the same step.
            play.Run("swipe down");
            Assert.Equal("slide_start_normal", Play.State("Mani"));
        }

        [Fact]
        public void RunningIntoABlockShakesTheCameraAndOpensTheReviveMenu()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            // The left lane is where this test expects to meet a block; it polls every quarter
            // second, at most 40 times (10 s), until the revive panel is active.
            play.Run("swipe left");
            for (int i = 0; i < 40 && !Play.Active("RevivePanel"); i++) play.Run("wait 0.25");
            // A crash shakes the camera, shows the revive panel and sets the state to GameEnded.
            Assert.Equal("shake", Play.State("MainCamera"));
            Assert.Equal("show", Play.State("RevivePanel"));
            Assert.Equal(GameState.GameEnded, GameController.gameState);
        }

        [Fact]
        public void ObstacleRulesFollowTheMove()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            // HandleObstacleEnter returns whether the current move gets past an obstacle type:
            // while plainly running, none of jumpable, slidable or pit is passed.
            PlayerGroundMovementController moves = Play.Find<PlayerGroundMovementController>();
            Assert.False(moves.HandleObstacleEnter(Obstacle.ObstacleType.Jumpable));
            Assert.False(moves.HandleObstacleEnter(Obstacle.ObstacleType.Slidable));
            Assert.False(moves.HandleObstacleEnter(Obstacle.ObstacleType.Pit));
            // During a slide a slidable obstacle passes but a block does not; during a jump a
            // jumpable one passes on enter and on exit, while a pit still does not.
            play.Run("swipe down");
            Assert.True(moves.HandleObstacleEnter(Obstacle.ObstacleType.Slidable));
            Assert.False(moves.HandleObstacleEnter(Obstacle.ObstacleType.Block));
            play.Run("wait 2", "swipe up");
            Assert.True(moves.HandleObstacleEnter(Obstacle.ObstacleType.Jumpable));
            Assert.True(moves.HandleObstacleExit(Obstacle.ObstacleType.Jumpable));
            Assert.False(moves.HandleObstacleEnter(Obstacle.ObstacleType.Pit));
            play.Run("wait 2");

            // Entering a somersault action area turns the next up swipe into jump_somersault
            // instead of a plain jump.
            Game.PlayerEnterObstacleAction(ObstacleAction.ObstacleActionType.JumpSomersault, false, null);
            play.Run("swipe up");
            Assert.Equal("jump_somersault", Play.State("Mani"));
            play.Run("wait 2");

            // A hinder obstacle plays the hinder animation and makes the villain appear, but the
            // run goes on.
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Hinder);
            play.Run("wait 0.1");
            Assert.Equal("hinder", Play.State("Mani"));
            Assert.Equal("appear", Play.State("ManiVillainModel"));
            Assert.Equal(GameState.GameStarted, GameController.gameState);

            // A Hard ground's pit, crossed from its hand-over-block area in the left lane.
            Grounds.SetDifficultyLevel(EnvironmentController.DifficultyLevel.Hard);
            Transform pit = null;
            // Steps play 0.02 s at a time until the condition holds, for at most 2000 steps, that
            // is 40 s of play.
            System.Action<System.Func<bool>> until = done => { for (int i = 0; i < 2000 && !done(); i++) play.Run("wait 0.02"); };
            // The first pit more than 14 units ahead is chosen; the test waits for it to pass z
            // 14, changes to the left lane, and jumps once the pit is within 3.
            until(() => (pit = Object.FindObjectsOfType<Obstacle>().Select(o => o.transform).FirstOrDefault(o => o.name == "Pit" && o.position.z > 14)) != null);
            until(() => pit.position.z < 14);
            play.Run("swipe left");
            until(() => pit.position.z < 3);
            play.Run("swipe up");
            Assert.Equal("jump_hand_over_block", Play.State("Mani"));
            // The hand-over-block jump plays at time scale 0.6; the wait also stops if the run
            // ends, so a failed crossing shows up as a state other than GameStarted, and normal
            // speed 1 is back afterwards.
            Assert.Equal(0.6f, Time.timeScale);
            until(() => pit.position.z < -13 || GameController.gameState != GameState.GameStarted);
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            Assert.Equal(1f, Time.timeScale);
            // The pit sits two levels below its Ground; EnableObstacles(false) activates the
            // PitCover child and EnableObstacles(true) deactivates it again.
            Ground hard = pit.parent.parent.GetComponent<Ground>();
            GameObject cover = Enumerable.Range(0, hard.transform.childCount).Select(hard.transform.GetChild).First(t => t.name == "PitCover").gameObject;
            hard.EnableObstacles(false);
            Assert.True(cover.activeSelf);
            hard.EnableObstacles(true);
            Assert.False(cover.activeSelf);

            // A block met with no move under way ends the run at once.
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            Assert.Equal(GameState.GameEnded, GameController.gameState);
        }

        [Fact]
        public void AShieldBlinksThenExpiresAndSpareOnlyPits()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            // With a shield a block ends nothing; the shield blinks by 3.6 s and is hidden by 8.6
            // s.
            Game.PlayerHitCollectible(Collectible.CollectibleType.Shield);
            play.Run("wait 0.1");
            Assert.Equal("show", Play.State("ManiShield"));
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            play.Run("wait 3.5");
            Assert.Equal("blink", Play.State("ManiShield"));
            play.Run("wait 5");
            Assert.Equal("hide", Play.State("ManiShield"));

            // A fresh shield does not spare a pit: the run ends immediately.
            Game.PlayerHitCollectible(Collectible.CollectibleType.Shield);
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Pit);
            Assert.Equal(GameState.GameEnded, GameController.gameState);
        }

        [Fact]
        public void CoinsDiamondsAndClockPartsAreCollectedInTheRun()
        {
            // The diamond doubler pref is set before the mission loads; the summary's diamond
            // total is checked as 2 at the end.
            Play play = Play.Mission(1, () => PlayerPrefs.SetInt("TAB_1_DIAMOND_DOUBLER_PP", 1));
            play.PassSwipeTutorial();
            // The next coin is counted once when touched, not again when it reaches the camera's coin point.
            Collectible coin = Object.FindObjectsOfType<Collectible>().Where(c => c.collectibleType == Collectible.CollectibleType.Coin && c.transform.position.z > 1)
                .OrderBy(c => c.transform.position.z).First();
            int coins = int.Parse(Play.Text("Coins"));
            // A destroyed Unity object tests as false, so the loop waits at most 6 s for the coin
            // to be removed, after which the coin counter must be exactly one higher.
            for (int i = 0; i < 300 && coin; i++) play.Run("wait 0.02");
            Assert.Equal(coins + 1, int.Parse(Play.Text("Coins")));
            // Pausing and going home opens the summary, where clock parts read as collected/total
            // and the collected number must match the clock_parts_index pref.
            play.Run("wait 45", "click Pause", "click PauseHome", "wait 2");
            Assert.True(int.Parse(Play.Text("CoinsCollected")) > 20);
            int parts = int.Parse(Play.Text("TotalPartsCollected").Split('/')[0]);
            Assert.True(parts > 3);
            Assert.Equal(parts, PlayerPrefs.GetInt("clock_parts_index"));
            Assert.Equal("2", Play.Text("DiamondsCollected"));
        }

        [Fact]
        public void HoverboardAndGliderCarryThePlayerForSixSeconds()
        {
            Play play = Play.Mission(2);
            // The length of each kind's first ride, sampled every quarter second.
            Dictionary<string, float> rides = new Dictionary<string, float> { { "hover", 0 }, { "glider", 0 } };
            HashSet<string> done = new HashSet<string>();
            // Each quarter-second sample adds 0.25 to a ride while it is on; the first sample with
            // it off after counting marks it done, so only the first ride counts. The loop ends
            // when both are done or after 200 s.
            for (int i = 0; i < 800 && done.Count < 2; i++)
            {
                play.Run("wait 0.25");
                foreach (string ride in new[] { "hover", "glider" })
                {
                    bool riding = ride == "hover" ? Game.HoverBoard : Game.Glider;
                    if (riding && !done.Contains(ride)) rides[ride] += 0.25f;
                    else if (!riding && rides[ride] > 0) done.Add(ride);
                }
                // While hovering, the camera is in hover focus and every ground with a power-ups
                // holder has a hover route of three points.
                if (!Game.HoverBoard) continue;
                Assert.Equal("hover_board_focus_start", Play.State("MainCamera"));
                Assert.All(Object.FindObjectsOfType<Ground>().Where(g => g.PowerUpsHolder != null), g => Assert.Equal(3, g.HoverRoute.Count));
            }
            // Each first ride must total between 6 and 11 seconds of samples, and neither ride may
            // still be on when the loop ends.
            Assert.InRange(rides["hover"], 6f, 11f);
            Assert.InRange(rides["glider"], 6f, 11f);
            Assert.False(Game.HoverBoard || Game.Glider);
        }

        [Fact]
        public void PauseContinueCountsDownAndResumesRestartReloadsAndHomeEndsTheRun()
        {
            Play play = Play.Mission(1);
            play.PassSwipeTutorial();
            // Pausing shows the pause panel and hides the HUD; Continue starts a countdown from 3,
            // and after 3.5 s the countdown is gone, the run resumes and the distance has changed.
            play.Run("click Pause");
            Assert.Equal("show", Play.State("PausePanel"));
            Assert.False(Play.Active("HUD"));
            string distance = Play.Text("Distance");
            play.Run("click Continue");
            Assert.Equal("3", Play.Text("PauseCountdownText"));
            play.Run("wait 1");
            Assert.Equal("2", Play.Text("PauseCountdownText"));
            play.Run("wait 2.5");
            Assert.False(Play.Active("PauseCountdown"));
            Assert.True(Play.Active("HUD"));
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            Assert.NotEqual(distance, Play.Text("Distance"));

            // The old controller is kept so that after Restart the test can show the scene was
            // reloaded: the GameController is a new object and Mission1 exists again.
            GameController first = Game;
            play.Run("key Escape");
            Assert.Equal(GameState.GamePaused, GameController.gameState);
            play.Run("click Restart", "wait 1.1");
            Assert.NotSame(first, Game);
            Assert.NotNull(Play.Find<Mission1>());

            play.PassSwipeTutorial();
            // Home from the pause menu opens the clock parts panel first; CollectionHome then
            // loads the intro scene after about a second.
            play.Run("click Pause", "click PauseHome");
            Assert.True(Play.Active("ClockPartsCollectionPanel"));
            play.Run("click CollectionHome", "wait 1.1");
            Assert.NotNull(Play.Find<IntroSceneManager>());
        }

        [Fact]
        public void ReviveWithDiamondsOrAVideoOrGoToTheStoreOrTimeOut()
        {
            // With 3 diamonds, the first revive costs 1 and the second costs 2, so DiamondsOwned
            // reads 3 and then 2.
            Play play = Play.Mission(1, () => PlayerPrefs.SetInt("diamonds", 3));
            play.PassSwipeTutorial();
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            play.Run("wait 0.1");
            Assert.Equal("1", Play.Text("DiamondsNeeded"));
            Assert.Equal("3", Play.Text("DiamondsOwned"));
            play.Run("click ReviveContinue");
            Assert.True(Play.Active("ReviveScreen"));
            Assert.Equal("3", Play.Text("ReviveCountdown"));
            play.Run("wait 3.1");
            Assert.Equal(GameState.GameStarted, GameController.gameState);
            Assert.True(Play.Active("HUD"));
            // After a diamond revive the show output no longer contains WatchVideo, and clicking
            // it logs no Advertisement.Show.
            Assert.DoesNotContain("WatchVideo", play.Run("show", "click WatchVideo"));
            Assert.DoesNotContain("Advertisement.Show", play.Log);

            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            play.Run("wait 0.1");
            Assert.Equal("2", Play.Text("DiamondsNeeded"));
            Assert.Equal("2", Play.Text("DiamondsOwned"));
            // At the second crash the video path logs Advertisement.Show and revives after the
            // same countdown.
            play.Run("click WatchVideo");
            Assert.Contains("Advertisement.Show", play.Log);
            Assert.True(Play.Active("ReviveScreen"));
            play.Run("wait 3.1");
            Assert.Equal(GameState.GameStarted, GameController.gameState);

            // A new mission with no diamonds: ReviveContinue opens the store, StoreBack returns to
            // the revive panel, and after 5.5 s with no choice the run ends at the clock parts
            // panel.
            play = Play.Mission(1);
            play.PassSwipeTutorial();
            Game.PlayerEnterObstacle(Obstacle.ObstacleType.Block);
            play.Run("wait 0.1");
            play.Run("click ReviveContinue");
            Assert.Equal("show", Play.State("Store"));
            play.Run("click StoreBack");
            Assert.Equal("show", Play.State("RevivePanel"));
            play.Run("wait 5.5");
            Assert.True(Play.Active("ClockPartsCollectionPanel"));
        }
    }
}
