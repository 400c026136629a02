// The game's two scenes and its Resources assets, built in code in their plainest form (Unity's scene and asset
// files are not part of the sources): every object is named and bound exactly as the scripts look it up.
using System;
using System.Collections.Generic;
using System.Reflection;
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes and its Resources assets in code and registers them with
/// EngineHost, so the scripts find every object by the names and references they expect. Register
/// must run first: it hands EngineHost a builder for Bootstrap (build index 0) and one for Main
/// (index 1), and registers a GameSettings asset and a StoreData prefab. BuildBootstrap puts every
/// manager on a single object and fills in the level, sound and ads-debug data. BuildMain builds
/// the platform board, the diamond, the HUD and the menu screens. The helpers at the end create
/// named children, UI objects, buttons, texts and toggles, and set private serialized fields
/// through reflection.
/// </summary>
public static class GameScenes
{
    public const string BootstrapScene = "Bootstrap";
    public const string MainScene = "Main";

    /// <summary>
    /// Registers both scenes and the Resources assets with the engine.
    /// </summary>
    public static void Register()
    {
        // Build index 0 is the scene Program.Launch loads, so Bootstrap and its managers come up
        // before Main.
        EngineHost.RegisterScene(BootstrapScene, 0, BuildBootstrap);
        EngineHost.RegisterScene(MainScene, 1, BuildMain);

        GameSettings settings = ScriptableObject.CreateInstance<GameSettings>();
        settings.name = nameof(GameSettings);
        // The same constant that Main is registered under is used here, so the two names cannot
        // drift apart.
        settings.SceneSelection.AdditiveScene = MainScene;
        settings.General.GameName = "Arcade";
        settings.About.GooglePlayId = "com.example.arcade";
        settings.About.AppStoreId = "100000001";
        settings.AdsMediation.UnityIDAndroid = "1000001";
        // The asset is registered under its class name, which is also the name given to it above.
        EngineHost.RegisterResource(nameof(GameSettings), settings);

        // A prefab asset: kept inactive and outside every scene.
        GameObject storeObject = new GameObject(nameof(StoreData));
        // The object is deactivated before StoreData is added, so the component is not woken as a
        // live scene object.
        storeObject.SetActive(false);
        StoreData storeData = storeObject.AddComponent<StoreData>();
        string[] games = { "Game One", "Game Two", "Game Three" };
        for (int i = 0; i < games.Length; i++)
        {
            // The store IDs come from the one-based index: the first entry gets
            // "com.example.game1" and "200000001", the third gets "com.example.game3" and
            // "200000003".
            storeData.PelteNixList.Add(new PelteNixInfo { Name = games[i], Sprite = Blank<Sprite>(games[i]), AndroidStoreId = "com.example.game" + (i + 1), iOSStoreId = "20000000" + (i + 1) });
        }
        EngineHost.RegisterResource(nameof(StoreData), storeData);
    }

    #region Bootstrap

    private static void BuildBootstrap()
    {
        // Every manager sits on this one object, and each is also stored in a ManagersGlobal field
        // so other code can reach it through Managers.Global.
        GameObject go = new GameObject("Managers");
        go.AddComponent<LifeCycleManager>();
        Managers managers = go.AddComponent<Managers>();
        ManagersGlobal global = managers.Global;
        global.Scene = go.AddComponent<GameSceneManager>();
        global.Input = go.AddComponent<InputManager>();
        global.Game = go.AddComponent<GameManager>();
        global.Game.FullReload = false;
        global.Level = go.AddComponent<LevelManager>();
        global.Menu = go.AddComponent<MenuManager>();
        global.HUD = go.AddComponent<HUDManager>();
        global.Sound = go.AddComponent<SoundManager>();
        global.Storage = go.AddComponent<StorageManager>();
        global.Pool = go.AddComponent<PoolManager>();
        global.Ads = go.AddComponent<AdsMediationManager>();
        global.Social = go.AddComponent<SocialManager>();
        global.InAppPurchase = go.AddComponent<iAPManager>();
        global.Notifications = go.AddComponent<NotificationsManager>();
        global.Notifications.IsEnabled = true;
        global.Analytics = go.AddComponent<AnalyticsManager>();
        global.RemoteSettings = go.AddComponent<RemoteSettingsManager>();
        // Actions queued from worker threads run only in this component's Update. Without it, the
        // Firebase-ready callback in AnalyticsManagerBase would never raise
        // OnFirebaseInitializedEvent.
        go.AddComponent<DoOnMainThread>();
        managers.WWWHelper = go.AddComponent<WWWHelper>();

        LevelManager level = global.Level;
        // These values give three levels. Level 1 completes after 3 passes and adds the third ball
        // at pass 2. Level 3 needs 9 passes and adds the third and fourth balls at passes 3 and 6.
        level.LevelsConfig.Add(new LevelConfig { PassThroughRequired = 3, ThirdBallAt = 2, FourthBallAt = 4 });
        level.LevelsConfig.Add(new LevelConfig { PassThroughRequired = 6, ThirdBallAt = 2, FourthBallAt = 4 });
        level.LevelsConfig.Add(new LevelConfig { PassThroughRequired = 9, ThirdBallAt = 3, FourthBallAt = 6 });
        level.TimeScalePerBalls.AddRange(new[] { 1f, 1.1f, 1.2f });
        for (int i = 0; i < 3; i++)
        {
            // The loop creates one Level child per config, named "Level 1" to "Level 3", in the
            // same order as LevelsConfig.
            level.Levels.Add(Child(go, "Level " + (i + 1)).AddComponent<Level>());
        }

        SoundManager sound = global.Sound;
        sound.GrowSFX = Blank<AudioClip>("Grow");
        sound.Notes = new AudioClip[7];
        // The loop fills all seven slots with blank clips named "Note 0" to "Note 6".
        for (int i = 0; i < sound.Notes.Length; i++)
        {
            sound.Notes[i] = Blank<AudioClip>("Note " + i);
        }

        // The hidden counter and the ads debug panel.
        GameObject debug = new GameObject("Debug", typeof(RectTransform));
        UIButton<Button>(debug, "Ads Debug Counter").onClick.AddListener(global.Ads.ShowTestSuiteDebugClick);
        GameObject panel = UIChild(debug, "Ads Debug Buttons");
        // The panel starts hidden, and the ads manager receives it as DebugButtons.
        panel.SetActive(false);
        global.Ads.DebugButtons = panel;
        foreach (string function in new[] { "ShowBanner", "HideBanner", "ShowInterstitial", "ShowRewardVideo", "ToggleFPS" })
        {
            Button button = UIButton<Button>(panel, function + " Button");
            UIText(button.gameObject, "Label", function);
            // Each button carries the name of its function twice. For example, "ShowBanner Button"
            // gets the label "ShowBanner" and the FunctionName "ShowBanner".
            button.gameObject.AddComponent<DebugButton>().FunctionName = function;
        }
    }

    #endregion

    #region Main

    private static void BuildMain()
    {
        GameManagerRefs refs = new GameObject("Game Manager Refs").AddComponent<GameManagerRefs>();
        refs.BGLight = new GameObject("BG Light").AddComponent<Light>();

        // The floor is a thin 20 × 0.2 × 20 box tagged "Floor", placed 3 units below the origin.
        GameObject floor = new GameObject("Floor") { tag = "Floor" };
        floor.transform.position = new Vector3(0, -3, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(20, 0.2f, 20);

        refs.PlatformManager = BuildBoard();

        refs.Diamond = Model(new GameObject("Diamond"), "Diamond Model");
        // Model returns the renderer on the "Diamond Model" child, so the tag, the trigger and the
        // particle system all go on that child, not on "Diamond".
        refs.Diamond.gameObject.tag = "Diamond";
        Trigger(refs.Diamond.gameObject.AddComponent<BoxCollider>(), new Vector3(0.2f, 0.2f, 0.2f));
        refs.DiamondParticles = refs.Diamond.gameObject.AddComponent<ParticleSystem>();

        BuildHUD();
        BuildMenus();
    }

    /// <summary>
    /// Four platforms fanned 45 degrees apart, each a parabola through the centre with a gap in its track around
    /// the centre; the middle section (the bridge) fills the gap of the platform it is turned to.
    /// </summary>
    private static PlatformsManager BuildBoard()
    {
        GameObject board = new GameObject("Platforms");
        PlatformsManager manager = board.AddComponent<PlatformsManager>();
        // Four platforms 45 degrees apart cover 180 degrees in total: 0, 45, 90 and 135.
        manager.AngleBetweenPlatforms = 45;
        manager.RotatePlatform = true;
        manager.BallsFrameDelay = 110;

        GameObject blackHole = new GameObject("Black Hole");
        blackHole.transform.position = new Vector3(0, -0.5f, 0);
        Model(blackHole, "Black Hole Model");
        manager.BlackHole = blackHole.transform;

        GameObject bridge = Child(board, "Middle Section");
        bridge.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 1.2f);
        // The centre offset puts the bridge's 0.1-high collider 0.15 below the section's origin.
        bridge.GetComponent<BoxCollider>().center = new Vector3(0, -0.15f, 0);
        Model(bridge, "Bridge Model");
        GameObject gate = Child(bridge, "Gate");
        gate.tag = "PassThrough";
        // The gate is a thin trigger tagged "PassThrough", 0.3 wide, 0.4 high and 0.1 deep, across
        // the middle of the bridge.
        Trigger(gate.AddComponent<BoxCollider>(), new Vector3(0.3f, 0.4f, 0.1f));
        manager.MiddleSection = bridge.transform;

        Mesh spline = new Mesh();
        // The loop samples 33 points of y = z²/16 for z from -4 to 4 in steps of 0.25. Point 0 is
        // (0, 1, -4), point 16 is the vertex (0, 0, 0), and point 32 is (0, 1, 4).
        Vector3[] points = new Vector3[33];
        for (int i = 0; i < points.Length; i++)
        {
            float z = -4 + i * 0.25f;
            points[i] = new Vector3(0, z * z / 16, z);
        }
        spline.vertices = points;

        manager.Balls = new BallBehaviour[4];
        for (int i = 0; i < manager.Balls.Length; i++)
        {
            GameObject platformObject = Child(board, "Platform " + i);
            PlatformBehaviour platform = platformObject.AddComponent<PlatformBehaviour>();
            platform.Spline = platformObject.AddComponent<MeshFilter>();
            // All four platforms share this single mesh as their spline.
            platform.Spline.sharedMesh = spline;
            platform.SetSpline();
            platform.m_MeshRenderer = Model(platformObject, "Platform Model " + i);
            foreach (float side in new[] { -1f, 1f })
            {
                // Two tracks are centred at z = ±2.35 with length 3.7, so each runs from 0.5 to
                // 4.2 on its side. This leaves a 1-unit gap from -0.5 to 0.5, which the 1.2-long
                // bridge collider covers.
                BoxCollider track = Child(platformObject, "Track").AddComponent<BoxCollider>();
                track.center = new Vector3(0, -0.2f, side * 2.35f);
                track.size = new Vector3(0.3f, 0.2f, 3.7f);
            }

            GameObject ballObject = Child(platformObject, "Ball " + i);
            BallBehaviour ball = ballObject.AddComponent<BallBehaviour>();
            ball.m_BallMaxSpeed = 0.05f;
            ball.Gravity = -0.015f;
            ball.PlatformBehaviour = platform;
            ball.Collider = Child(ballObject, "Collider");
            ball.Trigger = Child(ballObject, "Trigger");
            // Trigger sets a size only on box colliders, so the zero vector has no effect here and
            // the sphere's size comes from the 0.1 radius alone.
            Trigger(ball.Trigger.AddComponent<SphereCollider>(), Vector3.zero).radius = 0.1f;
            GameObject explosion = Child(ballObject, "Explosion");
            explosion.AddComponent<ParticleSystem>();
            ball.ExplodingObject = explosion.AddComponent<ExplodingObjectBase>();
            // These private fields have no public setter, so they are set by reflection. The model
            // renderer is on a child, while the Rigidbody is on the ball object itself.
            SetSerialized(ball, "m_BallModel", Model(ballObject, "Ball Model " + i));
            SetSerialized(ball, "m_Rigidbody", ballObject.AddComponent<Rigidbody>());
            // Platform and ball point to each other, and index i in Balls matches the i-th entry
            // added to Platforms.
            platform.BallBehaviour = ball;
            manager.Platforms.Add(platform);
            manager.Balls[i] = ball;
        }

        return manager;
    }

    private static void BuildHUD()
    {
        GameObject hud = new GameObject("HUD", typeof(RectTransform));
        HUDRefs refs = hud.AddComponent<HUDRefs>();
        GameObject parent = UIChild(hud, "HUD Parent");
        UIButton<ExtendedButton>(parent, "Input Button");
        UIButton<ExtendedButton>(parent, "Pause Button");
        UIText(parent, "Previous Level", "");
        UIText(parent, "Next Level", "");
        UIText(parent, "Passthroughs", "");
        UIChild(parent, "Progress Image").AddComponent<Image>();
        UIText(parent, "Diamond Text", "");
        // SetRefs runs after every named child exists, so anything it looks up under the HUD is
        // already there.
        refs.SetRefs();
        refs.HUDParent = parent.transform;
    }

    private static void BuildMenus()
    {
        GameObject menus = new GameObject("Menu Screens", typeof(RectTransform));
        MenuScreensRefs refs = menus.AddComponent<MenuScreensRefs>();

        // The Welcome screen is created without a close button and is not hidden on reset.
        Screen_Welcome welcome = Screen<Screen_Welcome>(menus, refs, false, out GameObject content);
        welcome.HideOnReset = false;
        welcome.TapToPlay = UIText(content, "Tap To Play", "TAP TO PLAY");
        UIButton<Button>(content, "Play Button").onClick.AddListener(welcome.TapToStart);
        UIButton<Button>(content, "Settings Button").onClick.AddListener(welcome.OpenSettings);
        UIButton<Button>(content, "Quit Button").onClick.AddListener(welcome.CloseGame);
        // This button's click is wired further down, once the About screen exists.
        Button aboutButton = UIButton<Button>(content, "About Button");
        Button giftButton = UIButton<Button>(content, "Gift");
        Gift gift = giftButton.gameObject.AddComponent<Gift>();
        gift.Text = UIText(giftButton.gameObject, "Gift Text", "");
        gift.Progress = UIChild(giftButton.gameObject, "Gift Progress").AddComponent<Image>();
        gift.Glow = UIChild(giftButton.gameObject, "Gift Glow").AddComponent<Image>();
        giftButton.onClick.AddListener(gift.ClaimGift);

        Screen_Pause pause = Screen<Screen_Pause>(menus, refs, true, out content);
        UIButton<ExtendedButton>(content, "Restart Button");
        ImageToggle sound = Toggle(UIButton<ExtendedButton>(content, "Sound Button").gameObject);
        UIButton<ExtendedButton>(content, "Star Button");
        UIButton<ExtendedButton>(content, "Store Button").gameObject.AddComponent<Image>();
        UIButton<ExtendedButton>(content, "Store Button 2").gameObject.AddComponent<Image>();

        Screen_Settings settings = Screen<Screen_Settings>(menus, refs, true, out content);
        Toggle(UIButton<Button>(content, "Music Button Toggle", settings.OnMusicButtonClick).gameObject);
        Toggle(UIButton<Button>(content, "SFX Button Toggle", settings.OnSFXButtonClick).gameObject);
        Toggle(UIButton<Button>(content, "Vibration Button Toggle", settings.VibrationButtonClick).gameObject);

        Screen_About about = Screen<Screen_About>(menus, refs, true, out content);
        foreach (string name in new[] { "Website", "Store", "Store 2", "Store 3" })
        {
            UIButton<Button>(content, name).gameObject.AddComponent<Image>();
        }
        aboutButton.onClick.AddListener(about.Open);

        Screen_Continue1 continue1 = Screen<Screen_Continue1>(menus, refs, true, out content);
        UIText(content, "Score Text", "");
        UIText(content, "HighScore Text", "");
        UIButton<Button>(content, "Video Button", continue1.ContinueWithVideo);
        UIButton<Button>(content, "Diamonds Button", continue1.ContinueWithDiamonds);

        Screen_Continue2 continue2 = Screen<Screen_Continue2>(menus, refs, true, out content);
        UIButton<Button>(content, "Ads Video Button");
        // Only this progress bar is given a size, 400 × 40; the one on Continue3 keeps the
        // default.
        UIChild(content, "Progress Bar").AddComponent<Image>().rectTransform.sizeDelta = new Vector2(400, 40);

        // Continue3 is still added to MenuScreens even though its component is not kept in a
        // variable.
        Screen<Screen_Continue3>(menus, refs, false, out content);
        UIButton<Button>(content, "Ads Video Button");
        UIButton<Button>(content, "No Continue Button");
        UIChild(content, "Progress Bar").AddComponent<Image>();

        // The message box is stored in its own field and is also added to MenuScreens by Screen.
        refs.MessageBox = Screen<MessageBox>(menus, refs, false, out content);
        refs.MessageBox.transform.Find("Canvas Group").gameObject.AddComponent<Image>();
        UIText(content, "Message Text", "");
        foreach (string name in new[] { "Ok Button", "Yes Button", "No Button", "Next Button" })
        {
            // Each label is named after its button and shows the button name's first word: "Ok
            // Button" gets "Ok Button Label" with the text "Ok".
            UIText(UIButton<Button>(content, name).gameObject, name + " Label", name.Split(' ')[0]);
        }

        // SetRefs is the inspector button of every screen; it runs once the hierarchy is complete.
        foreach (MenuScreenBase screen in menus.GetComponentsInChildren<MenuScreenBase>(true))
        {
            // SetRefs is non-public and declared on MenuScreenBase, so it is looked up on that
            // type, which works for every subclass. The inactive-inclusive search finds each
            // screen, and the loop leaves only Welcome active.
            typeof(MenuScreenBase).GetMethod("SetRefs", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
            screen.gameObject.SetActive(screen is Screen_Welcome);
        }
    }

    /// <summary>
    /// A screen object named after its class, holding "Canvas Group" / "Screen" (and a "Close Button" when asked);
    /// returns the component and the "Screen" object that takes its contents.
    /// </summary>
    private static T Screen<T>(GameObject i_Parent, MenuScreensRefs i_Refs, bool i_CloseButton, out GameObject o_Content) where T : MenuScreenBase
    {
        // The screen object takes its class name, for example "Screen_Pause".
        GameObject screenObject = UIChild(i_Parent, typeof(T).Name);
        T screen = screenObject.AddComponent<T>();
        GameObject canvasGroup = UIChild(screenObject, "Canvas Group");
        canvasGroup.AddComponent<CanvasGroup>();
        o_Content = UIChild(canvasGroup, "Screen");
        if (i_CloseButton)
        {
            UIButton<Button>(o_Content, "Close Button");
        }
        // MenuScreens grows in creation order, from Welcome first to MessageBox last.
        i_Refs.MenuScreens.Add(screen);
        return screen;
    }

    #endregion

    #region Building Blocks

    private static GameObject Child(GameObject i_Parent, string i_Name)
    {
        GameObject child = new GameObject(i_Name);
        // Passing false keeps the child's local values, so a new child sits exactly at its
        // parent's position.
        child.transform.SetParent(i_Parent.transform, false);
        return child;
    }

    private static GameObject UIChild(GameObject i_Parent, string i_Name)
    {
        // The RectTransform is added at creation, so the UI components added later sit on a rect
        // rather than a plain Transform.
        GameObject child = new GameObject(i_Name, typeof(RectTransform));
        child.transform.SetParent(i_Parent.transform, false);
        return child;
    }

    /// <summary>
    /// The Button constraint lets the same helper create both Button and ExtendedButton, and the
    /// optional listener is attached only when one is given.
    /// </summary>
    private static T UIButton<T>(GameObject i_Parent, string i_Name, UnityEngine.Events.UnityAction i_OnClick = null) where T : Button
    {
        T button = UIChild(i_Parent, i_Name).AddComponent<T>();
        if (i_OnClick != null)
        {
            button.onClick.AddListener(i_OnClick);
        }
        return button;
    }

    private static Text UIText(GameObject i_Parent, string i_Name, string i_Text)
    {
        Text text = UIChild(i_Parent, i_Name).AddComponent<Text>();
        text.text = i_Text;
        return text;
    }

    private static ImageToggle Toggle(GameObject i_Button)
    {
        ImageToggle toggle = i_Button.AddComponent<ImageToggle>();
        // The images are named after the button, for example "Sound Button On" and "Sound Button
        // Off".
        toggle.OnImage = UIChild(i_Button, i_Button.name + " On").AddComponent<Image>();
        toggle.OffImage = UIChild(i_Button, i_Button.name + " Off").AddComponent<Image>();
        return toggle;
    }

    private static MeshRenderer Model(GameObject i_Parent, string i_Name)
    {
        // The renderer goes on a new child named i_Name, so callers reach that child through the
        // returned renderer's gameObject.
        return Child(i_Parent, i_Name).AddComponent<MeshRenderer>();
    }

    private static T Trigger<T>(T i_Collider, Vector3 i_Size) where T : Collider
    {
        i_Collider.isTrigger = true;
        // Only box colliders take i_Size; any other collider keeps its own shape and only becomes
        // a trigger.
        if (i_Collider is BoxCollider box)
        {
            box.size = i_Size;
        }
        return i_Collider;
    }

    /// <summary>
    /// Missing art: a blank, named asset.
    /// </summary>
    private static T Blank<T>(string i_Name) where T : UnityEngine.Object, new()
    {
        return new T { name = i_Name };
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as Unity's scene loader does.
    /// </summary>
    private static void SetSerialized(object i_Target, string i_Field, object i_Value)
    {
        // GetField on the runtime type finds private fields declared by that type itself. A name
        // that matches nothing makes GetField return null, so SetValue then throws.
        i_Target.GetType().GetField(i_Field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(i_Target, i_Value);
    }

    #endregion
}
