/*
 * Declares the listener interfaces of the life cycle. Each one except INotification and
 * IAdDebugButton has a LifeCycleList field in LifeCycleManager. Most of their members have a relay
 * of the same name there, which calls that member on every registered listener in execution order.
 * A class joins only the lists of the interfaces it implements, so adding a member here forces a
 * change in every implementer. INotification and IAdDebugButton are never broadcast: they list
 * what a notification back end and the ad debug buttons must offer.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    /// <summary>
    /// App launch, then Init once the main scene is loaded.
    /// </summary>
    public interface IInitializationEvents
    {
        /// <summary>
        /// Raised from LifeCycleManager.Start, before Init and before the core loop runs.
        /// </summary>
        void OnInit_AppLaunch();
        /// <summary>
        /// Raised before the core loop's Awake and Start; LifeCycleManager.IsInit turns true only
        /// after every listener has returned from it.
        /// </summary>
        void OnInit_Init();
    }

    public interface ISceneEvents
    {
        void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode);
        void OnScene_UnLoaded(Scene i_Scene);
    }

    public interface ICoreLoopEvents
    {
        /// <summary>
        /// LifeCycleManager.OnInit_Init sends Awake and then Start. End also stops the per-frame
        /// updates, while Reset leaves them running.
        /// </summary>
        void OnCoreLoop_Awake();
        void OnCoreLoop_Start();
        void OnCoreLoop_End();
        void OnCoreLoop_Reset();
    }

    public interface IUpdateEvents
    {
        /// <summary>
        /// Called once per frame, only between the core loop's Start and End.
        /// </summary>
        void OnUpdate_Update();
    }

    public interface IFixedUpdateEvents
    {
        /// <summary>
        /// Same window as OnUpdate_Update, but at Unity's fixed physics rate.
        /// </summary>
        void OnFixedUpdate_Update();
    }

    public interface IMouseInputEvents
    {
        void OnMouse_Down(GameObject i_ObjectClicked);
        void OnMouse_Hold(GameObject i_ObjectClicked);
        void OnMouse_Up(GameObject i_ObjectClicked);
        void OnMouse_Click(GameObject i_ObjectClicked);
        void OnMouse_DoubleClick(GameObject i_ObjectClicked);
        void OnMouse_Press(GameObject i_ObjectClicked);
        void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector);
    }

    public interface IKeyboardInputEvents
    {
        void OnKeyboard_KeyDown(KeyCode i_KeyCode);
        void OnKeyboard_KeyHold(KeyCode i_KeyCode);
        void OnKeyboard_KeyUp(KeyCode i_KeyCode);
    }

    public interface IStorageEvents
    {
        void OnStorage_DataValueChanged(StorageData i_StorageData);
    }

    /// <summary>
    /// Also listed by name on GameLoopEventsBehaviour buttons.
    /// </summary>
    public interface IGameLoopEvents
    {
        void OnGame_ModeSelection(eGameMode i_GameMode);
        void OnGame_Start();
        void OnGame_Reset();
        void OnGame_Pause();
        void OnGame_UnPause();
        void OnGame_Continue();
        void OnGame_OnGamePreOver();
        void OnGame_OnGameOver();
    }

    public interface ILevelEvents
    {
        void OnLevel_Start(LevelData i_LevelData = null);
        void OnLevel_Complete(LevelData i_LevelData = null);
        void OnLevel_Fail(LevelData i_LevelData = null);
    }

    public interface ISocialEvents
    {
        void OnSocial_FacebookLogin();
        void OnSocial_GameCenterLogin();
        void OnSocial_GooglePlayLogin();
    }

    public interface IMenuEvents
    {
        void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen);
        void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen);
        void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen);
        void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen);
    }

    public interface IRemoteSettingsEvents
    {
        void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState);
        void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult);
    }

    /// <summary>
    /// Also listed by name on AdsMediationEventsBehaviour buttons.
    /// </summary>
    public interface IAdsEvents
    {
        void OnAds_BannerShown(string i_AdNetwork, bool i_Success);
        void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success);
        void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success);
    }

    /// <summary>
    /// Marks the in-app purchase listeners; it has no events yet.
    /// </summary>
    public interface IIAPEvents
    {
    }

    public interface INotification
    {
        void Init();
        /// <summary>
        /// Has the same parameters as NotificationPlatform.Schedule, but the icons have defaults
        /// here and the delay carries no unit in its name.
        /// </summary>
        int Schedule(float i_Delay, string i_Title, string i_Body, Color smallIconColor, string LargeIcon = "", NotificationIcon smallIcon = NotificationIcon.Bell);
        void Cancel(int i_ID);
        void CancelAll();
    }

    /// <summary>
    /// The debug actions a DebugButton lists by reflection and forwards to the ads manager.
    /// </summary>
    public interface IAdDebugButton
    {
        void RequestBanner();
        void ShowBanner();
        void HideBanner();
        void RequestInterstital();
        void ShowInterstitial();
        void ShowRewardVideo();
        /// <summary>
        /// This overload takes a callback with a string argument; what the string holds is left to
        /// the implementation.
        /// </summary>
        void ShowRewardVideo(Action<string> i_RewardCallback);
        void ShowTestSuite();
        bool IsInterstitialLoaded();
        bool IsRewardVideoLoaded();
        void ToggleFPS();
    }
}
