/*
 * Relays every life cycle event from one object. Each public On... method hands its call to the
 * LifeCycleList of the matching interface, which calls the listeners in execution order. Unity's
 * Start, Update and FixedUpdate are the only calls it takes by itself. Every other event goes out
 * only when other code calls these methods, as MenuManagerBase does for menu screens. A private
 * flag raised by the core loop's Start and lowered by its End gates the per-frame broadcasts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    /// <summary>
    /// The hub of the life cycle. Attachers join its lists in their OnEnable, and each broadcast
    /// calls the matching method on every listener of its list. Start sends the app launch; the
    /// scene manager calls OnInit_Init once the main scene is loaded, which then wakes and starts
    /// the core loop.
    /// </summary>
    public class LifeCycleManager : Singleton<LifeCycleManager>
    {
        #region Lists

        // Created here rather than in Awake, since attachers may register before this object wakes.
        public LifeCycleList<IInitializationEvents> IInitializationEventsList = new LifeCycleList<IInitializationEvents>();
        /// <summary>
        /// The lists are public fields, and listeners join and leave by calling AddIfNotNull and
        /// RemoveIfNotNull on them directly. Assigning a new list would drop every listener already
        /// registered.
        /// </summary>
        public LifeCycleList<ISceneEvents> ISceneEventsList = new LifeCycleList<ISceneEvents>();
        public LifeCycleList<ICoreLoopEvents> ICoreLoopEventsList = new LifeCycleList<ICoreLoopEvents>();
        public LifeCycleList<IUpdateEvents> IUpdateEventsList = new LifeCycleList<IUpdateEvents>();
        public LifeCycleList<IFixedUpdateEvents> IFixedUpdateEventsList = new LifeCycleList<IFixedUpdateEvents>();
        public LifeCycleList<IMouseInputEvents> IMouseInputEventsList = new LifeCycleList<IMouseInputEvents>();
        public LifeCycleList<IKeyboardInputEvents> IKeyboardInputEventsList = new LifeCycleList<IKeyboardInputEvents>();
        public LifeCycleList<IStorageEvents> IStorageEventsList = new LifeCycleList<IStorageEvents>();
        public LifeCycleList<IGameLoopEvents> IGameLoopEventsList = new LifeCycleList<IGameLoopEvents>();
        public LifeCycleList<ILevelEvents> ILevelEventsList = new LifeCycleList<ILevelEvents>();
        public LifeCycleList<ISocialEvents> ISocialEventsList = new LifeCycleList<ISocialEvents>();
        public LifeCycleList<IMenuEvents> IMenuEventsList = new LifeCycleList<IMenuEvents>();
        public LifeCycleList<IRemoteSettingsEvents> IRemoteSettingsEventsList = new LifeCycleList<IRemoteSettingsEvents>();
        public LifeCycleList<IAdsEvents> IAdsEventsList = new LifeCycleList<IAdsEvents>();
        /// <summary>
        /// IIAPEvents has no members, so this class never calls ForEach on this list; it only
        /// records the listeners.
        /// </summary>
        public LifeCycleList<IIAPEvents> IAPEventsList = new LifeCycleList<IIAPEvents>();

        #endregion

        /// <summary>
        /// Set once the first Init has been sent; saving waits for it.
        /// </summary>
        public bool IsInit;

        /// <summary>
        /// True from the end of the core loop's Start broadcast to the beginning of its End
        /// broadcast. OnCoreLoop_Reset does not touch it, so updates keep running through a reset.
        /// </summary>
        private bool m_IsCoreLoopRunning;

        #region Unity Messages

        /// <summary>
        /// Unity calls Start once, before this object's first Update, so the launch event reaches
        /// only listeners registered by then.
        /// </summary>
        private void Start()
        {
            OnInit_AppLaunch();
        }

        /// <summary>
        /// The updates run from the core loop's Start to its End (the main scene's unload).
        /// </summary>
        private void Update()
        {
            // The flag is checked every frame, so a change to it takes effect on the very next
            // Update.
            if (m_IsCoreLoopRunning)
            {
                OnUpdate_Update();
            }
        }

        private void FixedUpdate()
        {
            if (m_IsCoreLoopRunning)
            {
                OnFixedUpdate_Update();
            }
        }

        #endregion

        #region Initialization

        public void OnInit_AppLaunch() => IInitializationEventsList.ForEach(i => i.OnInit_AppLaunch());

        /// <summary>
        /// Init, then the core loop's Awake and Start, each sent to all before the next.
        /// </summary>
        public void OnInit_Init()
        {
            // IsInit is set after the loop, so a listener that reads it inside its own OnInit_Init
            // still sees false.
            IInitializationEventsList.ForEach(i => i.OnInit_Init());
            IsInit = true;

            // Every core loop listener gets Awake before any gets Start, so a Start handler can
            // rely on work the others did in Awake.
            OnCoreLoop_Awake();
            OnCoreLoop_Start();
        }

        #endregion

        #region Core Loop

        public void OnCoreLoop_Awake() => ICoreLoopEventsList.ForEach(i => i.OnCoreLoop_Awake());

        public void OnCoreLoop_Start()
        {
            ICoreLoopEventsList.ForEach(i => i.OnCoreLoop_Start());
            // Raised after the broadcast, so no listener gets OnUpdate_Update before every
            // listener has had OnCoreLoop_Start.
            m_IsCoreLoopRunning = true;
        }

        public void OnCoreLoop_End()
        {
            // Lowered before the broadcast, so updates stay off even if an End handler throws and
            // stops the loop partway.
            m_IsCoreLoopRunning = false;
            ICoreLoopEventsList.ForEach(i => i.OnCoreLoop_End());
        }

        public void OnCoreLoop_Reset() => ICoreLoopEventsList.ForEach(i => i.OnCoreLoop_Reset());

        #endregion

        #region Update

        /// <summary>
        /// Listener order inside this broadcast follows executionOrder. Where it falls among other
        /// scripts' Update calls is up to Unity's script execution order.
        /// </summary>
        public void OnUpdate_Update() => IUpdateEventsList.ForEach(i => i.OnUpdate_Update());

        public void OnFixedUpdate_Update() => IFixedUpdateEventsList.ForEach(i => i.OnFixedUpdate_Update());

        #endregion

        #region Scene

        /// <summary>
        /// Scene and mode are passed on exactly as received; this class does not filter by scene.
        /// </summary>
        public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode) => ISceneEventsList.ForEach(i => i.OnScene_Loaded(i_Scene, i_LoadSceneMode));

        public void OnScene_UnLoaded(Scene i_Scene) => ISceneEventsList.ForEach(i => i.OnScene_UnLoaded(i_Scene));

        #endregion

        #region Input

        /// <summary>
        /// The input relays pass the clicked object, drag delta or key on unchanged to every input
        /// listener.
        /// </summary>
        public void OnMouse_Down(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_Down(i_ObjectClicked));

        public void OnMouse_Hold(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_Hold(i_ObjectClicked));

        public void OnMouse_Up(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_Up(i_ObjectClicked));

        public void OnMouse_Click(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_Click(i_ObjectClicked));

        public void OnMouse_DoubleClick(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_DoubleClick(i_ObjectClicked));

        public void OnMouse_Press(GameObject i_ObjectClicked) => IMouseInputEventsList.ForEach(i => i.OnMouse_Press(i_ObjectClicked));

        public void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector) => IMouseInputEventsList.ForEach(i => i.OnMouse_Drag(i_ObjectClicked, i_DeltaVector));

        public void OnKeyboard_KeyDown(KeyCode i_KeyCode) => IKeyboardInputEventsList.ForEach(i => i.OnKeyboard_KeyDown(i_KeyCode));

        public void OnKeyboard_KeyHold(KeyCode i_KeyCode) => IKeyboardInputEventsList.ForEach(i => i.OnKeyboard_KeyHold(i_KeyCode));

        public void OnKeyboard_KeyUp(KeyCode i_KeyCode) => IKeyboardInputEventsList.ForEach(i => i.OnKeyboard_KeyUp(i_KeyCode));

        #endregion

        #region Storage

        public void OnStorage_DataValueChanged(StorageData i_StorageData) => IStorageEventsList.ForEach(i => i.OnStorage_DataValueChanged(i_StorageData));

        #endregion

        #region Game Loop

        /// <summary>
        /// The game loop relays do not touch m_IsCoreLoopRunning, so pausing a game does not stop
        /// the update broadcasts.
        /// </summary>
        public void OnGame_ModeSelection(eGameMode i_GameMode) => IGameLoopEventsList.ForEach(i => i.OnGame_ModeSelection(i_GameMode));

        public void OnGame_Start() => IGameLoopEventsList.ForEach(i => i.OnGame_Start());

        public void OnGame_Reset() => IGameLoopEventsList.ForEach(i => i.OnGame_Reset());

        public void OnGame_Pause() => IGameLoopEventsList.ForEach(i => i.OnGame_Pause());

        public void OnGame_UnPause() => IGameLoopEventsList.ForEach(i => i.OnGame_UnPause());

        public void OnGame_Continue() => IGameLoopEventsList.ForEach(i => i.OnGame_Continue());

        public void OnGame_OnGamePreOver() => IGameLoopEventsList.ForEach(i => i.OnGame_OnGamePreOver());

        public void OnGame_OnGameOver() => IGameLoopEventsList.ForEach(i => i.OnGame_OnGameOver());

        #endregion

        #region Level

        /// <summary>
        /// Unlike ILevelEvents, these relays give the argument no default. Every caller passes it,
        /// null included, and each listener gets that same value.
        /// </summary>
        public void OnLevel_Start(LevelData i_LevelData) => ILevelEventsList.ForEach(i => i.OnLevel_Start(i_LevelData));

        public void OnLevel_Complete(LevelData i_LevelData) => ILevelEventsList.ForEach(i => i.OnLevel_Complete(i_LevelData));

        public void OnLevel_Fail(LevelData i_LevelData) => ILevelEventsList.ForEach(i => i.OnLevel_Fail(i_LevelData));

        #endregion

        #region Menu

        /// <summary>
        /// MenuManagerBase calls OnMenu_ScreenOpenStart and OnMenu_ScreenCloseStart only after
        /// adding or removing the screen in its list of open screens.
        /// </summary>
        public void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen) => IMenuEventsList.ForEach(i => i.OnMenu_ScreenOpenStart(i_MenuScreen));

        public void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen) => IMenuEventsList.ForEach(i => i.OnMenu_ScreenOpenEnd(i_MenuScreen));

        public void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen) => IMenuEventsList.ForEach(i => i.OnMenu_ScreenCloseStart(i_MenuScreen));

        public void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen) => IMenuEventsList.ForEach(i => i.OnMenu_ScreenCloseEnd(i_MenuScreen));

        #endregion

        #region Remote Settings

        /// <summary>
        /// Both kinds of remote update share one list, and each is broadcast with its result passed
        /// through unchanged.
        /// </summary>
        public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState) => IRemoteSettingsEventsList.ForEach(i => i.OnRemote_SettingsUpdate(i_GameRemoteSettings, i_RemoteState));

        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult) => IRemoteSettingsEventsList.ForEach(i => i.OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult));

        #endregion

        #region Ads

        /// <summary>
        /// Ad results go out whether or not the ad showed; listeners read i_Success to tell which.
        /// </summary>
        public void OnAds_BannerShown(string i_AdNetwork, bool i_Success) => IAdsEventsList.ForEach(i => i.OnAds_BannerShown(i_AdNetwork, i_Success));

        public void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success) => IAdsEventsList.ForEach(i => i.OnAds_InterstitialShown(i_AdNetwork, i_Success));

        public void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success) => IAdsEventsList.ForEach(i => i.OnAds_RewardVideoShown(i_AdNetwork, i_Success));

        #endregion
    }
}
