/*
 * Builds each scene in code. Register pairs every scene name with a builder method, and that must
 * happen before the first LoadScene. When a scene loads, its builder creates the GameObjects,
 * attaches the game's scripts, fills their fields through Set and wires buttons, sliders and
 * toggles to script methods. Several scenes share helpers: Splash runs SplashObjects, which also
 * builds the managers. SceneIntro builds the store, its notice and the loading overlay through
 * Store, Notice and LevelLoader. The two mission builders come from the Missions class and are
 * only listed here.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using static Host.Make;

namespace Host
{
    /// <summary>The build list, and a builder per scene that wires its scripts as the scene would.</summary>
    public static class Scenes
    {
        /// <summary>
        /// Counting from zero in call order, SceneIntro, Mission_1 and Mission_2 sit at 1, 2 and 3.
        /// Those are the values the Level enum gives them, so adding a scene ahead of them would
        /// break that match.
        /// </summary>
        public static void Register()
        {
            SceneManager.AddToBuild("Splash", Splash);
            SceneManager.AddToBuild("SceneIntro", SceneIntro);
            SceneManager.AddToBuild("Mission_1", Missions.Mission1);
            SceneManager.AddToBuild("Mission_2", Missions.Mission2);
            SceneManager.AddToBuild("Loading", Loading);
            SceneManager.AddToBuild("GPGSTest", GPGSTest);
            SceneManager.AddToBuild("FacebookExample", FacebookExample);
            SceneManager.AddToBuild("Runner", Runner);
            SceneManager.AddToBuild("Video", Video);
            SceneManager.AddToBuild("DeleteAll", DeleteAll);
        }

        /// <summary>
        /// DateDisable is added first. The rest is exactly what SplashObjects builds on its own, so
        /// the splash can also be built without the check.
        /// </summary>
        public static void Splash()
        {
            Add<DateDisable>("DateDisable");
            SplashObjects();
        }

        /// <summary>The splash scene's objects behind its expiry check.</summary>
        public static void SplashObjects()
        {
            Add<PresetPrefs>("PresetPrefs");
            // The one canvas parents all three splash images.
            Transform canvas = Obj("Canvas").transform;
            // SplashScript gets its three images, the scene it moves on to (SceneIntro) and a flag
            // to start the intro music.
            Add<SplashScript>("SplashScript")
                .Set("imgSplash1", Image("Splash1", canvas, "splash1"))
                .Set("imgSplash2", Image("Splash2", canvas, "splash2"))
                .Set("imgSplash3", Image("Splash3", canvas, "splash3"))
                .Set("LevelName", "SceneIntro")
                .Set("playIntroMusic", true);
            Add<GooglePlayServ>("GooglePlayServ");
            Add<FbInit>("FbInit");
            // In this file, only the splash path builds the music, effects and ad managers.
            Managers();
        }

        /// <summary>The managers that live across scenes: music, effects and ads.</summary>
        public static void Managers()
        {
            GameObject bgm = Obj("BGMManager", null, "bgm");
            bgm.AddComponent<AudioSource>();
            bgm.AddComponent<BGMManager>()
                .Set("GameintroClip", new AudioClip("GameIntro"))
                .Set("ManiLoop", new AudioClip("ManiLoop"))
                .Set("SethuLoop", new AudioClip("SethuLoop"))
                .Set("HomeLoop", new AudioClip("HomeLoop"))
                .Set("ResultClip", new AudioClip("Result"));
            GameObject sfx = Obj("SFXManager", null, "sfx");
            sfx.AddComponent<AudioSource>();
            sfx.AddComponent<SFXManager>()
                .Set("buttonClip", new AudioClip("Button"))
                .Set("genPowerUpClip", new AudioClip("PowerUp"))
                .Set("coinsClip", new AudioClip("Coins"))
                .Set("clockPartClip", new AudioClip("ClockPart"))
                .Set("powerSourceClip", new AudioClip("PowerSource"))
                .Set("voiceYAIHaveComeClip", new AudioClip("YoungIHaveCome"))
                .Set("voiceOAIHaveComeClip", new AudioClip("OldIHaveCome"));
            Add<AdManagerScript>("AdManagerScript", null, "adm");
        }

        public static void SceneIntro()
        {
            // The Hud_Bgm clip is registered under the path SFX/Hud_Bgm before IntroSceneManager
            // is added, so a load by that path in this scene finds it.
            Resources.Register("SFX/Hud_Bgm", new AudioClip("Hud_Bgm"));
            // The intro manager is created first so that the button and slider handlers below can
            // capture it. Its fields are only filled after all objects exist.
            IntroSceneManager intro = Add<IntroSceneManager>("IntroSceneManager");
            GameObject maniSet = Obj("ManiSet"), sethuSet = Obj("SethuSet");
            GameObject oldAthreya = Obj("OldAthreya"), youngAthreya = Obj("YoungAthreya"), introCamera = Obj("IntroCamera");
            // These give the starting animation state of each character and of the camera.
            Anim(oldAthreya, "oa_idle");
            Anim(youngAthreya, "ya_idle");
            Anim(introCamera, "idle");

            Transform canvas = Obj("Canvas").transform;
            GameObject home = Obj("PanelHome", canvas);
            Anim(home, "panel_home_intro");
            GameObject settings = Obj("PanelSettings", canvas), credits = Obj("PanelCredits", canvas);
            GameObject rateUs = Obj("PanelRateUs", canvas), exit = Obj("PanelExit", canvas);

            // The avatar buttons pass 1 and 2 to SwitchToAvatar.
            Button("Avatar1", home.transform, () => intro.SwitchToAvatar(1));
            Button("Avatar2", home.transform, () => intro.SwitchToAvatar(2));
            // Only the second avatar has a lock object, so avatarLocks below holds a single
            // element.
            GameObject avatarLock = Obj("Avatar2Lock", home.transform);
            GameObject run = Button("Run", home.transform, () => intro.LoadScene("Mission_1")).gameObject;
            GameObject sethuNotice = Obj("SethuUnlockNotice", home.transform);
            Text("SethuUnlockNoticeText", sethuNotice.transform, "Complete mission 1 to run as Sethu");
            Button("Store", home.transform, intro.OnStoreButtonPressed);
            Button("Settings", home.transform, intro.OpenSettingsScreen);
            Button("Leaderboards", home.transform, intro.ShowLB);
            Button("Achievements", home.transform, intro.ShowACH);
            // This button is made with no handler. Its onClick is then replaced by an event that
            // sends OnClick to the button's object, so the ShowLeaderboardButton component there
            // answers the click. Share below is wired the same way.
            GameObject allBoards = Button("ShowLeaderboard", home.transform, null).gameObject;
            allBoards.AddComponent<ShowLeaderboardButton>();
            allBoards.GetComponent<Button>().onClick = SendOnClick(allBoards);
            Button("MoreGames", home.transform, () => intro.OpenURLLink(GameData.proURL));
            GameObject share = Button("Share", home.transform, null).gameObject;
            share.AddComponent<ShareLinkButton>();
            share.GetComponent<Button>().onClick = SendOnClick(share);

            Slider sfxSlider = Add<Slider>("SFXVolume", settings.transform);
            Slider bgmSlider = Add<Slider>("BGMVolume", settings.transform);
            // Both sliders drop the new value v, because SFXVolumeChange and BGMVolumeChange take
            // no argument.
            sfxSlider.onValueChanged.AddListener(v => intro.SFXVolumeChange());
            bgmSlider.onValueChanged.AddListener(v => intro.BGMVolumeChange());
            Button("Credits", settings.transform, intro.OpenCreditsScreen);
            Button("CloseSettings", settings.transform, intro.CloseSettingsScreen);
            Button("CloseCredits", credits.transform, intro.CloseCreditsScreen);
            Button("Rate", rateUs.transform, intro.RateUs);
            Button("Feedback", rateUs.transform, intro.Feedback);
            Button("CloseRateUs", rateUs.transform, intro.CloseRateUsScreen);
            Button("Exit", exit.transform, intro.ExitGame);
            Button("CloseExit", exit.transform, intro.CloseExitScreen);
            // The four secondary panels are hidden only after their buttons are built. PanelHome
            // is the only panel left active.
            foreach (GameObject panel in new[] { settings, credits, rateUs, exit }) panel.SetActive(false);

            // One StoreController is shared: StoreObjRef and the intro manager both get the same
            // instance through their storeController field.
            StoreController store = Store(canvas);
            StoreObjRef storeRef = Add<StoreObjRef>("StoreObjRef", canvas).Set("storeController", store);
            Button("StoreShare", storeRef.transform, storeRef.ShareLink);

            // These assignments come last because every referenced object must already exist.
            intro.ManiSet = maniSet;
            intro.SethuSet = sethuSet;
            intro.OldAthreya = oldAthreya;
            intro.YoungAthreya = youngAthreya;
            intro.avatarLocks = new[] { avatarLock };
            intro.introCamera = introCamera;
            intro.PanelHome = home;
            intro.buttonRun = run;
            intro.sethuUnlockNotice = sethuNotice;
            intro.PanelSettings = settings;
            intro.PanelRateUs = rateUs;
            intro.PanelExit = exit;
            intro.PanelCredits = credits;
            intro.sfxVolumeSlider = sfxSlider;
            intro.bgmVolumeSlider = bgmSlider;
            // The loading overlay is built under the same canvas as the home panel.
            intro.Set("levelLoader", LevelLoader(canvas))
                .Set("aathrayaYoung", new Sprite("aathraya_young"))
                .Set("aathrayaOld", new Sprite("aathraya_old"))
                .Set("storeController", store);

            // AllPanels holds home, settings, credits and exit but not the rate panel, which is
            // passed separately as PanelRate.
            Add<RateMeManager>("RateMeManager").Set("AllPanels", new[] { home, settings, credits, exit }).Set("PanelRate", rateUs);
        }

        /// <summary>
        /// Each call returns a new UnityEvent whose only listener sends OnClick to the target.
        /// SendMessage calls OnClick on every script on that object that defines it.
        /// </summary>
        static UnityEngine.Events.UnityEvent SendOnClick(GameObject target)
        {
            UnityEngine.Events.UnityEvent click = new UnityEngine.Events.UnityEvent();
            click.AddListener(() => target.SendMessage("OnClick"));
            return click;
        }

        /// <summary>The loading overlay that LevelLoader shows while the next scene loads.</summary>
        public static LevelLoader LevelLoader(Transform canvas)
        {
            // The holder sits between the canvas and the loader and is handed to the loader as its
            // parent field. The loader itself starts in its Hide animation state.
            GameObject holder = Obj("LoadingCanvas", canvas);
            GameObject go = Obj("LevelLoader", holder.transform);
            Anim(go, "Hide");
            go.AddComponent<CanvasGroup>();
            return go.AddComponent<LevelLoader>().Set("parent", holder).Set("loadImage", Image("LoadImage", go.transform));
        }

        /// <summary>The store, as the home and mission scenes hold it.</summary>
        public static StoreController Store(Transform canvas)
        {
            GameObject go = Obj("Store", canvas);
            Anim(go, "hide");
            StoreController store = go.AddComponent<StoreController>();
            ToggleGroup group = go.AddComponent<ToggleGroup>();
            // Panel slots 0 to 3 hold Tab1Panel to Tab4Panel. The pack helper below takes these
            // zero-based slot numbers.
            Transform[] panels = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                // Each pass makes TabN and TabNPanel and stores them in the fields tabN and
                // tabNPanel. For example, i = 2 gives Tab3, Tab3Panel, tab3 and tab3Panel. Only
                // Tab1 starts on, and every change of any tab calls UpdateTabs.
                ScrollRect panel = Add<ScrollRect>("Tab" + (i + 1) + "Panel", go.transform);
                Toggle tab = Add<Toggle>("Tab" + (i + 1), go.transform);
                tab.group = group;
                tab.isOn = i == 0;
                tab.onValueChanged.AddListener(on => store.UpdateTabs());
                store.Set("tab" + (i + 1), tab).Set("tab" + (i + 1) + "Panel", panel);
                panels[i] = panel.transform;
            }
            // pack ties a product id to the store method that completes it and puts a buy button
            // on the given panel. The button only calls InitPurchase with the id. For example,
            // pack("BuyDiamondDoubler", 0, "diamond_doubler", …) puts the button on Tab1Panel and
            // ties diamond_doubler to Tab1PurchaseDiamondDoubler. RegisterProduct overwrites by
            // id, so building a store again re-points each id at the newer store.
            SmartIAP iap = SmartIAP.Instance();
            Func<string, int, string, Action, Button> pack = (name, tab, productId, completed) =>
            {
                iap.RegisterProduct(productId, completed);
                return Button(name, panels[tab], () => store.InitPurchase(productId));
            };
            // The four hover board and glider buttons on Tab2Panel are plain buttons that call
            // store methods directly, with no product id registered. Restore sits on Tab4Panel,
            // and Back sits on the store root.
            store.Set("t1_50D_NA", pack("Buy50DiamondsNoAds", 0, "diamonds_50_no_ads", store.Tab1Purchase50DiamondsPlusNoAds))
                .Set("t1_100D_NA", pack("Buy100DiamondsNoAds", 0, "diamonds_100_no_ads", store.Tab1Purchase100DiamondsPlusNoAds))
                .Set("t1_DD", pack("BuyDiamondDoubler", 0, "diamond_doubler", store.Tab1PurchaseDiamondDoubler))
                .Set("t2_SB_NA", pack("BuyStaminaBoosterNoAds", 1, "stamina_booster_no_ads", store.Tab2Purchase2XStaminaBoosterPlusNoAds))
                .Set("t2_HB_F", Button("FastHoverBoard", panels[1], store.Tab2PurchaseFastHoverBoard))
                .Set("t2_HB_SF", Button("SuperFastHoverBoard", panels[1], store.Tab2PurchaseSuperFastHoverBoard))
                .Set("t2_G_F", Button("FastGlider", panels[1], store.Tab2PurchaseFastGlider))
                .Set("t2_G_SF", Button("SuperFastGlider", panels[1], store.Tab2PurchaseSuperFastGlider))
                .Set("t3_30D_SB_NA", pack("Buy30DiamondsStaminaNoAds", 2, "diamonds_30_stamina_no_ads", store.Tab3Purchase30DiamondsPlusStaminaBoosterPlusNoAds))
                .Set("t3_50D_SB_NA", pack("Buy50DiamondsStaminaNoAds", 2, "diamonds_50_stamina_no_ads", store.Tab3Purchase50DiamondsPlusStaminaBoosterPlusNoAds))
                .Set("t3_DD_SB_NA", pack("BuyDoublerStaminaNoAds", 2, "doubler_stamina_no_ads", store.Tab3PurchaseDiamondDoublerPlusStaminaBoosterPlusNoAds))
                .Set("t4_RP", Button("RestorePurchases", panels[3], store.RestorePurchases))
                .Set("back", Button("StoreBack", go.transform, store.OnBackButtonPressed))
                .Set("t2_HB_F_purchased", new Sprite("hoverboard_fast_purchased"))
                .Set("t2_HB_SF_purchased", new Sprite("hoverboard_superfast_purchased"))
                .Set("t2_G_F_purchased", new Sprite("glider_fast_purchased"))
                .Set("t2_G_SF_purchased", new Sprite("glider_superfast_purchased"))
                .Set("coinsText", Text("StoreCoins", go.transform))
                .Set("diamondsText", Text("StoreDiamonds", go.transform))
                .Set("playerNotice", Notice("StoreNotice", go.transform));
            return store;
        }

        /// <summary>
        /// The notice starts in its hide animation state. Its text child is named after it plus
        /// Text, for example StoreNoticeText.
        /// </summary>
        public static PlayerNotice Notice(string name, Transform parent)
        {
            GameObject go = Obj(name, parent);
            Anim(go, "hide");
            return go.AddComponent<PlayerNotice>().Set("notice", Text(name + "Text", go.transform));
        }

        public static void Loading()
        {
            // The loading screen is told to go on to SceneIntro and gets one image on its own
            // canvas.
            Add<LoadingScreenManager>("LoadingScreenManager")
                .Set("levelName", "SceneIntro")
                .Set("imgSplash1", Image("LoadingImage", Obj("Canvas").transform, "loading"));
        }

        public static void GPGSTest()
        {
            Add<GoogleGPGSTest>("GoogleGPGSTest");
        }

        public static void FacebookExample()
        {
            GameObject menu = Obj("FacebookExample");
            // The two example menus are found by full type name in the assembly that holds FbInit.
            // Assembly.GetType returns null for a name it does not find.
            menu.AddComponent(typeof(FbInit).Assembly.GetType("Facebook.Unity.Example.AppEvents"));
            menu.AddComponent(typeof(FbInit).Assembly.GetType("Facebook.Unity.Example.AppLinks"));
        }

        public static void Runner()
        {
            // The runner's speed is set to 10 on the instance created here.
            Add<Runner_SceneManager>("Runner_SceneManager").speed = 10f;
            // Chunk origins step 60 along z, the same as the 60 z-extent of their boxes. With each
            // box centred on its origin, the six chunks run end to end from z = -30 to 330, their
            // top at y = 0.
            for (int i = 0; i < 6; i++)
            {
                GameObject chunk = Obj("Chunk" + i, new Vector3(0, 0, i * 60));
                Box(chunk, new Vector3(10, 1, 60), false, new Vector3(0, -0.5f, 0));
                chunk.AddComponent<Runner_Chunk>();
            }
            // All four cars start at the origin, since no position is passed. Each gets a
            // Rigidbody before its Runner_Car script.
            for (int i = 0; i < 4; i++)
            {
                GameObject car = Obj("Car" + i);
                Box(car, new Vector3(1.5f, 1, 3), false, new Vector3(0, 0.5f, 0));
                car.AddComponent<Rigidbody>();
                car.AddComponent<Runner_Car>();
            }
        }

        public static void Video()
        {
            Add<PlayBackVideo>("PlayBackVideo");
        }

        public static void DeleteAll()
        {
            // global:: picks the DeleteAll type of the global namespace rather than this class's
            // DeleteAll method or anything of that name in Host.
            Add<global::DeleteAll>("DeleteAll");
        }
    }
}
