using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using static Host.Make;
using Env = EnvironmentController.Environment;
using Difficulty = EnvironmentController.DifficultyLevel;
using Kind = Collectible.CollectibleType;

namespace Host
{
    /// <summary>
    /// The two mission scenes: one run, its player, grounds, menus and tutorials, with Mission1 or
    /// Mission2 leading it. Lanes are 2.5 apart; the player stands at the origin and the grounds
    /// move towards it along -z.
    /// </summary>
    public static class Missions
    {
        const float Lane = 2.5f;

        public static void Mission1() { Build(1); }
        public static void Mission2() { Build(2); }

        static void Build(int mission)
        {
            Transform canvas = Obj("Canvas").transform;
            GamePlayUI gamePlayUI = GamePlay(canvas);
            GamePauseMenu pause = PauseMenu(canvas);
            GameOverMenu gameOver = GameOver(canvas);
            ClockPartsCollectionMenu collection = Collection(canvas);
            RevivalMenu revive = Revival(canvas);
            ClockPartsMenu clockParts = ClockParts(canvas);
            GameObject completeGo = Obj("MissionCompleteMenu", canvas);
            Anim(completeGo, "hide");
            GameObject completeHolder = Obj("MissionCompletePanel", completeGo.transform);
            MissionCompleteMenu complete = completeGo.AddComponent<MissionCompleteMenu>().Set("holder", completeHolder);
            Button("MissionComplete", completeHolder.transform, complete.OnMissionCompleteButtonPressed);
            completeHolder.SetActive(false);
            GameObject fixWatch = Obj("FixWatch", canvas);
            Animator fixWatchAnimator = Anim(fixWatch, "idle", "show");
            TutorialController tutorial1 = Tutorial("Mission1Tutorial", canvas, true, 3);
            TutorialController tutorial2 = Tutorial("Mission2Tutorial", canvas, true, 2);
            TutorialController swipeHints = Tutorial("SwipeHints", canvas, false, 0);
            StoreController store = Scenes.Store(canvas);
            PlayerNotice bottomNotice = Scenes.Notice("BottomNotice", canvas);
            PlayerNotice topNotice = Scenes.Notice("TopNotice", canvas);
            LevelLoader levelLoader = Scenes.LevelLoader(canvas);

            // The player and its two characters.
            GameObject player = Obj("Player", null, "Player");
            PlayerController playerController = player.AddComponent<PlayerController>();
            PlayerGroundMovementController ground = player.AddComponent<PlayerGroundMovementController>();
            PlayerHoverController hover = player.AddComponent<PlayerHoverController>();
            PlayerGliderController glider = player.AddComponent<PlayerGliderController>();
            player.AddComponent<Rigidbody>();
            Box(player, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
            hover.Set("coinAttractionPoint", Obj("CoinAttractionPoint", new Vector3(0, 1, 3), player.transform).transform);
            VillainController maniVillain = Villain("ManiVillain"), sethuVillain = Villain("SethuVillain");
            CharacterController mani = Character(player.transform, CharacterController.Character.Mani, CharacterController.Character.Sethuraman,
                maniVillain, new[] { Env.Lab, Env.WatchMakerStreet }, Env.Lab, Enum.GetValues(typeof(Kind)).Cast<Kind>());
            CharacterController sethu = Character(player.transform, CharacterController.Character.Sethuraman, CharacterController.Character.Mani,
                sethuVillain, new[] { Env.Tunnel, Env.Railway }, Env.Tunnel, Enum.GetValues(typeof(Kind)).Cast<Kind>().Where(k => k != Kind.ClockPart));
            playerController.Set("characters", new List<CharacterController> { mani, sethu });

            PlayerBounds bounds = Obj("PlayerBounds", new Vector3(0, 1, -5)).AddComponent<PlayerBounds>();
            Box(bounds.gameObject, new Vector3(12, 4, 10), true);
            bounds.Set("groundBoundsLayer", (LayerMask)(1 << LayerMask.NameToLayer(Ground.GROUND_TAG)))
                .Set("leftLane", Obj("LeftLane", new Vector3(-Lane, 1, -5), bounds.transform).transform)
                .Set("middleLane", Obj("MiddleLane", new Vector3(0, 1, -5), bounds.transform).transform)
                .Set("rightLane", Obj("RightLane", new Vector3(Lane, 1, -5), bounds.transform).transform);
            ground.playerBounds = bounds;
            hover.Set("playerBounds", bounds);
            glider.Set("playerBounds", bounds);

            GameObject cameraGo = Obj("MainCamera", new Vector3(0, 3, -6), null, "MainCamera");
            cameraGo.AddComponent<Camera>();
            Anim(cameraGo, "idle");
            CameraController camera = cameraGo.AddComponent<CameraController>();
            camera.playerTransfom = player.transform;
            camera.coinFlyPoint = Obj("CoinFlyPoint", new Vector3(-2, 5, -3), cameraGo.transform).transform;

            // The grounds, their environments and what the mission places on them.
            Dictionary<Kind, GameObject> collectibles = Collectibles();
            List<EnvironmentController> environments = new List<EnvironmentController>
            {
                Environment(Env.Lab, Kind.Coin, Kind.Diamond, Kind.Shield, Kind.HoverBoard, Kind.Glider, Kind.Battery),
                Environment(Env.WatchMakerStreet, Kind.Coin, Kind.Diamond, Kind.Shield, Kind.HoverBoard, Kind.Glider, Kind.Battery),
                Environment(Env.Tunnel, Kind.Coin, Kind.Diamond, Kind.Shield, Kind.HoverBoard, Kind.Glider, Kind.Battery),
                Environment(Env.Railway, Kind.Coin, Kind.Diamond, Kind.Shield, Kind.HoverBoard, Kind.Glider, Kind.Battery),
            };
            GameObject tunnel = Engine.MakePrefab(TimeTunnel(null, 100));

            MissionController missionController;
            Sprite young = new Sprite("aathraya_young"), old = new Sprite("aathraya_old");
            Ground introGround;
            if (mission == 1)
            {
                GameObject clockPart = collectibles[Kind.ClockPart];
                missionController = Obj("Mission1").AddComponent<Mission1>()
                    .Set("villains", new List<VillainController> { maniVillain, sethuVillain })
                    .Set("clockPart", clockPart)
                    .Set("renderer", clockPart.GetComponent<Renderer>())
                    .Set("clockTextures", Enumerable.Range(1, 24).Select(i => new Texture2D("clock part " + i)).ToList())
                    .Set("diamondObj", collectibles[Kind.Diamond])
                    .Set("shieldObj", collectibles[Kind.Shield])
                    .Set("clockPartsMenu", clockParts);
                introGround = TutorialGround();
            }
            else
            {
                missionController = Obj("Mission2").AddComponent<Mission2>()
                    .Set("hoverBoardObj", collectibles[Kind.HoverBoard])
                    .Set("gliderObj", collectibles[Kind.Glider])
                    .Set("diamondObj", collectibles[Kind.Diamond])
                    .Set("shieldObj", collectibles[Kind.Shield])
                    .Set("batteryObj", collectibles[Kind.Battery]);
                introGround = TunnelGround();
            }
            missionController.Set("aathrayaYoungImage", young).Set("aathrayaOldImage", old).Set("gamePlayUI", gamePlayUI)
                .Set("playerController", playerController).Set("cameraController", camera).Set("playerBounds", bounds);

            GameObject particle = Engine.MakePrefab(Obj("CoinCollectParticle"));
            particle.AddComponent<ParticleSystem>();
            GameObject powerParticle = Engine.MakePrefab(Obj("PowerUpCollectParticle"));
            powerParticle.AddComponent<ParticleSystem>();

            GameController game = Add<GameController>("GameController", null, GameController.TAG);
            GameObject groundsGo = Obj("GroundController", null, GroundController.TAG);
            groundsGo.AddComponent<CurvedWorld_Controller>();
            GroundController grounds = groundsGo.AddComponent<GroundController>();
            grounds.dummy = Text("Distance", canvas);
            grounds.Set("groundsHolder", Obj("Grounds").transform)
                .Set("initGround", introGround)
                .Set("environmentsList", environments)
                .Set("timeTravelTunnel", tunnel);
            missionController.Set("gameController", game).Set("groundController", grounds);
            UIController ui = Add<UIController>("UIController");

            game.Set("playerController", playerController).Set("groundController", grounds).Set("cameraController", camera)
                .Set("playerBounds", bounds).Set("uiController", ui).Set("levelLoader", levelLoader)
                .Set("gamePlayUI", gamePlayUI).Set("gameOverMenu", gameOver).Set("gamePauseMenu", pause)
                .Set("reviveMenu", revive).Set("clockPartsMenu", clockParts).Set("clockPartsCollectionMenu", collection)
                .Set("missionCompleteMenu", complete).Set("coinCollectParticle", particle).Set("powerUpCollectParticle", powerParticle)
                .Set("missionController", missionController).Set("mission2LoadingImage", young)
                .Set("fixWatchAnimator", fixWatchAnimator).Set("mission1Tutorial", tutorial1).Set("mission2Tutorial", tutorial2)
                .Set("storeController", store).Set("bottomNotice", bottomNotice).Set("topNotice", topNotice)
                .Set("gamePlayIntroTutorialController", swipeHints);

            Button("FixWatchButton", fixWatch.transform, game.WatchFixed);
            revive.buttonWatchVideo = Button("WatchVideo", revive.transform.GetChild(0).GetChild(0), game.CallWatchVideo).gameObject;
            Button("GameOverLeaderboard", gameOver.transform.GetChild(0), game.ShowLB);
        }

        static GamePlayUI GamePlay(Transform canvas)
        {
            GamePlayUI gamePlayUI = Add<GamePlayUI>("GamePlayUI", canvas);
            Transform holder = gamePlayUI.transform;
            GameObject ui = Obj("HUD", holder);
            Anim(ui, "time_travel_inactive");
            Button("Pause", ui.transform, gamePlayUI.OnPauseButtonPressed);
            gamePlayUI.coinText = Text("Coins", ui.transform, "0");
            gamePlayUI.scoreText = Text("Score", ui.transform, "0");
            GameObject timeTravelUI = Obj("TimeTravelUI", ui.transform);
            Button("TimeTravel", timeTravelUI.transform, gamePlayUI.OnTimeTravelPressed);
            GameObject[] bars = Enumerable.Range(1, 10).Select(i => Obj("Charge" + i, timeTravelUI.transform)).ToArray();
            Image health = Image("Health", timeTravelUI.transform);
            GameObject healthBar = Obj("HealthBar", timeTravelUI.transform);
            Button booster = Button("PowerBooster", timeTravelUI.transform, gamePlayUI.OnPowerBoosterPressed);
            GameObject clockPartsUI = Obj("ClockPartsUI", ui.transform);
            Button("ClockParts", clockPartsUI.transform, gamePlayUI.OnClockPartsPressed);
            GameObject flash = Obj("Flash", holder);
            gamePlayUI.Set("flashAnimator", Anim(flash, "idle")).Set("healthBarAnimator", Anim(healthBar, "idle"))
                .Set("ui", ui).Set("timeTravelUI", timeTravelUI).Set("clockPartsUI", clockPartsUI)
                .Set("timeTravelProgressBars", bars).Set("totalPartsCollectedText", Text("PartsCollected", clockPartsUI.transform))
                .Set("healthBar", health).Set("powerBoosterBtn", booster);
            timeTravelUI.SetActive(false);
            clockPartsUI.SetActive(false);
            return gamePlayUI;
        }

        static GamePauseMenu PauseMenu(Transform canvas)
        {
            GamePauseMenu pause = Add<GamePauseMenu>("GamePauseMenu", canvas);
            GameObject panel = Obj("PausePanel", pause.transform);
            Button("Continue", panel.transform, pause.OnContinuePressed);
            Button("Restart", panel.transform, pause.OnRestartPressed);
            Button("PauseHome", panel.transform, pause.OnHomePressed);
            GameObject countdown = Obj("PauseCountdown", pause.transform);
            pause.Set("animator", Anim(panel, "hide")).Set("countDownScreen", countdown).Set("countdownText", Text("PauseCountdownText", countdown.transform));
            panel.SetActive(false);
            countdown.SetActive(false);
            return pause;
        }

        static GameOverMenu GameOver(Transform canvas)
        {
            GameOverMenu menu = Add<GameOverMenu>("GameOverMenu", canvas);
            GameObject panel = Obj("GameOverPanel", menu.transform);
            Transform p = panel.transform;
            menu.highScoreText = Text("HighScore", p);
            menu.scoreText = Text("Score", p);
            menu.coinsText = Text("TotalCoins", p);
            menu.diamondsText = Text("TotalDiamonds", p);
            menu.coinsCollectedText = Text("CoinsCollected", p);
            menu.diamondsCollectedText = Text("DiamondsCollected", p);
            menu.distanceText = Text("RunDistance", p);
            Button("PlayAgain", p, menu.OnClickPlayAgain);
            Button("Home", p, menu.OnClickHome);
            return menu.Set("animator", Anim(panel, "idle", "show"))
                .Set("maniLooseTeaser", Obj("ManiLoserTeaser", p)).Set("sethuLooseTeaser", Obj("SethuLoserTeaser", p));
        }

        static ClockPartsCollectionMenu Collection(Transform canvas)
        {
            ClockPartsCollectionMenu menu = Add<ClockPartsCollectionMenu>("ClockPartsCollectionMenu", canvas);
            GameObject panel = Obj("ClockPartsCollectionPanel", menu.transform);
            Transform p = panel.transform;
            menu.coinsText = Text("TotalCoins", p);
            menu.diamondsText = Text("TotalDiamonds", p);
            menu.coinsCollectedText = Text("CoinsCollected", p);
            menu.diamondsCollectedText = Text("DiamondsCollected", p);
            menu.totalPartsCollectedText = Text("TotalPartsCollected", p);
            Button("CollectionPlayAgain", p, menu.OnClickPlayAgain);
            Button("CollectionHome", p, menu.OnClickHome);
            return menu.Set("animator", Anim(panel, "idle", "show")).Set("watch", Image("Watch", p)).Set("missionNoticeText", Text("MissionNotice", p));
        }

        static RevivalMenu Revival(Transform canvas)
        {
            RevivalMenu menu = Add<RevivalMenu>("RevivalMenu", canvas);
            GameObject panel = Obj("RevivePanel", menu.transform);
            GameObject continueScreen = Obj("ContinueScreen", panel.transform), reviveScreen = Obj("ReviveScreen", panel.transform);
            Button("ReviveContinue", continueScreen.transform, menu.OnContinueButtonPressed);
            menu.Set("animator", Anim(panel, "hide")).Set("continueScreen", continueScreen).Set("reviveScreen", reviveScreen)
                .Set("continueProgressImage", Image("ContinueProgress", continueScreen.transform))
                .Set("continueDiamondsText", Text("DiamondsNeeded", continueScreen.transform))
                .Set("diamondsCountText", Text("DiamondsOwned", continueScreen.transform))
                .Set("reviveCountDownText", Text("ReviveCountdown", reviveScreen.transform));
            panel.SetActive(false);
            return menu;
        }

        static ClockPartsMenu ClockParts(Transform canvas)
        {
            ClockPartsMenu menu = Add<ClockPartsMenu>("ClockPartsMenu", canvas);
            GameObject panel = Obj("ClockPartsPanel", menu.transform);
            List<GameObject> ticks = Enumerable.Range(1, 24).Select(i => Obj("Tick" + i, panel.transform)).ToList();
            ticks.ForEach(t => t.SetActive(false));
            Button("ClockPartsContinue", panel.transform, menu.OnContinuePressed);
            GameObject countdown = Obj("ClockPartsCountdown", menu.transform);
            menu.Set("animator", Anim(panel, "hide")).Set("partsCountText", Text("PartsCount", panel.transform))
                .Set("countDownScreen", countdown).Set("countdownText", Text("ClockPartsCountdownText", countdown.transform))
                .Set("clockPartTicks", ticks);
            panel.SetActive(false);
            countdown.SetActive(false);
            return menu;
        }

        static TutorialController Tutorial(string name, Transform canvas, bool slides, int count)
        {
            GameObject go = Obj(name, canvas);
            Anim(go, "hide");
            TutorialController tutorial = go.AddComponent<TutorialController>()
                .Set("showState", "show").Set("hideState", "hide").Set("slide", slides).Set("count", count).Set("startIndex", 1);
            if (slides) Button(name + "Next", go.transform, tutorial.TutorialCompleted);
            return tutorial;
        }

        static VillainController Villain(string name)
        {
            GameObject go = Obj(name, new Vector3(0, 0, -4));
            GameObject model = Obj(name + "Model", go.transform);
            return go.AddComponent<VillainController>()
                .Set("animator", Anim(model, "disappear"))
                .Set("characterAnimator", Anim(Obj(name + "Character", model.transform), "run"));
        }

        static CharacterController Character(Transform player, CharacterController.Character character, CharacterController.Character timeTravel,
            VillainController villain, Env[] environments, Env landing, IEnumerable<Kind> collectibles)
        {
            string name = character.ToString();
            GameObject go = Obj(name, player);
            Animator animator = Anim(go, "run");
            animator.AddTransition("glider_take_off", "glider_idle", 1f);
            Renderer hoverboard = Obj(name + "Hoverboard", go.transform).AddComponent<Renderer>();
            hoverboard.sharedMaterials = new[] { new Material("hoverboard_new") };
            SkinnedMeshRenderer gliderRenderer = Obj(name + "Glider", go.transform).AddComponent<SkinnedMeshRenderer>();
            gliderRenderer.sharedMaterials = new[] { new Material("Gliders") };
            return go.AddComponent<CharacterController>()
                .Set("character", character).Set("villain", villain).Set("collectiblesList", collectibles.ToList())
                .Set("characterAnimator", animator).Set("shieldAnimator", Anim(Obj(name + "Shield", go.transform), "hide"))
                .Set("timeTravelCharacter", timeTravel).Set("environments", environments.ToList()).Set("timeTravelLandingEnvironment", landing)
                .Set("hbRenderer", hoverboard).Set("gRenderer", gliderRenderer)
                .Set("hbMedium", new Texture("hoverboard_medium")).Set("hbFast", new Texture("hoverboard_fast")).Set("hbSuperFast", new Texture("hoverboard_superfast"))
                .Set("gMedium", new Texture("glider_medium")).Set("gFast", new Texture("glider_fast")).Set("gSuperFast", new Texture("glider_superfast"));
        }

        static Dictionary<Kind, GameObject> Collectibles()
        {
            Dictionary<Kind, GameObject> prefabs = new Dictionary<Kind, GameObject>();
            foreach (Kind kind in new[] { Kind.Diamond, Kind.Shield, Kind.ClockPart, Kind.Battery, Kind.HoverBoard, Kind.Glider })
            {
                GameObject go = Collectible(kind.ToString(), null, Vector3.zero, kind);
                if (kind == Kind.ClockPart)
                {
                    go.AddComponent<KunaiRotation>().ySpeed = 90f;
                    go.AddComponent<Renderer>().sharedMaterials = new[] { new Material("clock part 01") };
                }
                prefabs[kind] = Engine.MakePrefab(go);
            }
            return prefabs;
        }

        static GameObject Collectible(string name, Transform parent, Vector3 position, Kind kind)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = position;
            Box(go, Vector3.one, true, new Vector3(0, 0.5f, 0));
            go.AddComponent<Collectible>().collectibleType = kind;
            return go;
        }

        static EnvironmentController Environment(Env type, params Kind[] supported)
        {
            EnvironmentController env = Add<EnvironmentController>(type.ToString());
            List<Ground> grounds = Enum.GetValues(typeof(Difficulty)).Cast<Difficulty>().Select(level => Engine.MakePrefab(RunGround(type + "_" + level, level))).ToList();
            return env.Set("environmentType", type).Set("maxDistance", 400L)
                .Set("startGround", Engine.MakePrefab(PlainGround(type + "_Start", 40)))
                .Set("endGround", Engine.MakePrefab(PlainGround(type + "_End", 40)))
                .Set("grounds", grounds).Set("supportedCollectibles", supported.ToList());
        }

        /// <summary>A ground: a floor tagged Ground under a bounds trigger on the Ground layer.</summary>
        static Ground PlainGround(string name, float length)
        {
            GameObject go = Obj(name);
            go.layer = LayerMask.NameToLayer(Ground.GROUND_TAG);
            BoxCollider bounds = Box(go, new Vector3(12, 6, length), true, new Vector3(0, 3, 0));
            GameObject floor = Obj("Floor", go.transform, Ground.GROUND_TAG);
            Box(floor, new Vector3(12, 1, length), false, new Vector3(0, -0.5f, 0));
            for (int i = 0; i < 3; i++) Collectible("Coin", go.transform, new Vector3(0, 0, -length / 2 + 2 + i * 4), Kind.Coin);
            return go.AddComponent<Ground>().Set("bounds", bounds).Set("hoverRoute", new List<Transform>());
        }

        /// <summary>
        /// A ground of the run: coins and five power-up spawn points in the middle lane, a hover
        /// route, an animated prop, and obstacles that rise with the difficulty: a block and a
        /// jumpable (with its somersault action) in the side lanes; a hinder in the middle and a lane
        /// block from Medium; a slidable and a hover-slidable from Difficult; a pit at Hard, under a
        /// hand-over-block action that starts just before it and holds until past its end.
        /// </summary>
        static Ground RunGround(string name, Difficulty level)
        {
            Ground ground = PlainGround(name, 40);
            Transform t = ground.transform;
            GameObject powerUps = Obj("PowerUps", t);
            for (int i = 0; i < 5; i++) Obj("Spawn" + i, powerUps.transform).transform.localPosition = new Vector3(0, 0, -6 + i * 4);
            List<Transform> route = Enumerable.Range(0, 3).Select(i => Obj("HoverRoute" + i, t).transform).ToList();
            for (int i = 0; i < 3; i++) route[i].localPosition = new Vector3(0, 2.5f, -10 + i * 10);
            GameObject prop = Obj("AnimatedProp", t);
            prop.transform.localPosition = new Vector3(2 * Lane, 0, 0);
            prop.AddComponent<AnimationTrigger>().Set("animator", Anim(prop, "idle")).Set("animationState", "move")
                .Set("triggerSqrDistance", 900f).Set("obstacle", true);

            GameObject obstacles = Obj("Obstacles", t);
            Obstacle(obstacles.transform, global::Obstacle.ObstacleType.Block, new Vector3(-Lane, 0, 10), 1);
            Obstacle(obstacles.transform, global::Obstacle.ObstacleType.Jumpable, new Vector3(Lane, 0, 10), 1);
            GameObject action = Obj("JumpAction", obstacles.transform);
            action.transform.localPosition = new Vector3(Lane, 0, 6);
            Box(action, new Vector3(2, 2, 4), true, new Vector3(0, 1, 0));
            action.AddComponent<ObstacleAction>().obstacleActionType = ObstacleAction.ObstacleActionType.JumpSomersault;
            if (level >= Difficulty.Medium)
            {
                Obstacle(obstacles.transform, global::Obstacle.ObstacleType.Hinder, new Vector3(0, 0, -12), 1);
                GameObject laneBlock = Obj("LaneBlock", obstacles.transform, PlayerBounds.LAN_BLOCK_TAG);
                laneBlock.transform.localPosition = new Vector3(-Lane, 0, -4);
                Box(laneBlock, new Vector3(2, 2, 6), true, new Vector3(0, 1, 0));
            }
            if (level >= Difficulty.Difficult)
            {
                Obstacle(obstacles.transform, global::Obstacle.ObstacleType.Slidable, new Vector3(Lane, 0, -4), 1);
                Obstacle(obstacles.transform, global::Obstacle.ObstacleType.HoverSlidable, new Vector3(0, 2, 14), 1);
            }
            if (level == Difficulty.Hard)
            {
                Obstacle(obstacles.transform, global::Obstacle.ObstacleType.Pit, new Vector3(-Lane, 0, -14), 3);
                GameObject handOver = Obj("HandOverAction", obstacles.transform);
                handOver.transform.localPosition = new Vector3(-Lane, 0, -16);
                Box(handOver, new Vector3(2, 2, 8), true, new Vector3(0, 1, 0));
                handOver.AddComponent<ObstacleAction>().obstacleActionType = ObstacleAction.ObstacleActionType.JumpHandOverBlock;
                GameObject cover = Obj("PitCover", t);
                cover.transform.localPosition = new Vector3(-Lane, 0, -14);
                cover.SetActive(false);
                ground.Set("pitObstacle", true).Set("pitCoverObj", cover);
            }
            return ground.Set("difficultyLevel", level).Set("powerUpsHolder", powerUps.transform).Set("obstacleHolder", obstacles).Set("hoverRoute", route);
        }

        static void Obstacle(Transform holder, Obstacle.ObstacleType type, Vector3 position, float length)
        {
            GameObject go = Obj(type.ToString(), holder);
            go.transform.localPosition = position;
            Box(go, new Vector3(2, 2, length), true, new Vector3(0, 1, 0));
            go.AddComponent<Obstacle>().Set("obstacleType", type);
        }

        /// <summary>Mission 1's first ground: a long run-up, then the swipe tutorial's triggers.</summary>
        static Ground TutorialGround()
        {
            Ground ground = PlainGround("IntroGround", 400);
            TutorialTrigger(ground.transform, TutorialAction.TutorialActionType.GamePlayTutorialArea, 178, 36);
            TutorialTrigger(ground.transform, TutorialAction.TutorialActionType.SwipeLeft, 165, 1);
            TutorialTrigger(ground.transform, TutorialAction.TutorialActionType.SwipeRight, 172, 1);
            TutorialTrigger(ground.transform, TutorialAction.TutorialActionType.SwipeUp, 179, 1);
            TutorialTrigger(ground.transform, TutorialAction.TutorialActionType.SwipeDown, 186, 1);
            return Engine.MakePrefab(ground);
        }

        static void TutorialTrigger(Transform ground, TutorialAction.TutorialActionType type, float z, float length)
        {
            GameObject go = Obj(type.ToString(), ground);
            go.transform.localPosition = new Vector3(0, 0, z);
            Box(go, new Vector3(12, 4, length), true, new Vector3(0, 2, 0));
            go.AddComponent<TutorialAction>().actionType = type;
        }

        /// <summary>Mission 2's first ground on its intro visit: it holds the time tunnel.</summary>
        static Ground TunnelGround()
        {
            Ground ground = PlainGround("TunnelGround", 200);
            TimeTunnel(ground.transform, 60);
            return Engine.MakePrefab(ground);
        }

        static GameObject TimeTunnel(Transform parent, float length)
        {
            GameObject go = Obj("TimeTunnel", parent);
            Box(go, new Vector3(12, 10, length), true, new Vector3(0, 5, 0));
            go.AddComponent<TimeTravelController>();
            go.AddComponent<Renderer>().sharedMaterials = new[] { new Material("time_tunnel") };
            go.AddComponent<TextureAnimator>().Set("materialName", "time_tunnel").Set("rotateTexture", true)
                .Set("textures", Enumerable.Range(1, 3).Select(i => (Texture)new Texture2D("time_tunnel_" + i)).ToList());
            return go;
        }
    }
}
