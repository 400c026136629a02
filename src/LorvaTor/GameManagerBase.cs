/*
 * Holds the game's state machine and continue rules, and broadcasts each game-loop step through
 * the LifeCycleManager singleton. A loss normally moves to GamePreOver, which opens the chosen
 * continue screen. A continue increments CurrContinuesAmount and returns to Playing, while a final
 * game over counts session attempts, may show an interstitial and restarts. A restart either
 * reloads the main scene or soft-resets tweens, time scale and the core loop.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using DG.Tweening;

namespace LorvaTor
{
    public class GameManagerBase : LifeCycleAttacher, IInitializationEvents, IGameLoopEvents, ILevelEvents, ICoreLoopEvents,IUpdateEvents,IFixedUpdateEvents
    {
        #region Class Methods

        // Gets the execution order of this life cycle.
        protected override int GetExecutionOrder() { return -2800; }

        #endregion

        #region Game Configuration

        [Title                   ("Game Configuration")]
        [PropertyOrder           (Order = -5)]
        public bool                 FullReload = true;

        #endregion

        #region Game Continue Configuration
        /// <summary>
        /// These are the options shown in the inspector dropdown for ContinueScreenName.
        /// </summary>
        private string[]            m_ContinueScreenNames = new string[] { "Screen_Continue1", "Screen_Continue2", "Screen_Continue3" }; // Holds list of continue screens names.

        [Title                   ("Game Continue Configuration")]
        [ShowInInspector]
        [PropertyOrder           (Order = -5)]
        [ValueDropdown           ("m_ContinueScreenNames")]
        public string               ContinueScreenName = "Screen_Continue3";
        [PropertyOrder           (Order = -4)]
        [ReadOnly]
        public int                  CurrContinuesAmount = 0;
        [InfoBox                ("Controlled via AdsMediation", InfoMessageType.Info)]
        [PropertyOrder          (Order = -5)]
        [ShowInInspector]
        public int                  MaxContinuesAmount
        {
            // The value is read from the global GameSettings on every access, so the limit follows
            // that asset.
            get { return GlobalConfig<GameSettings>.Instance.AdsMediation.MaxContinueAmount; }
        }
        #endregion

        #region Game State & Modes

        [PropertyOrder           (Order = -5)]
        public eGameMode            GameMode;
        [PropertyOrder           (Order = -5)]
        [ReadOnly]
        public eGameState           GameState;

        #endregion

        #region Mandatory API

        /// <summary>
        /// Notifies the component that the Quit Menu has been Open.
        /// </summary>
        public void OnQuitMenuOpen()
        {
            // Reads the state through the GameManager property, which resolves the game manager
            // from Managers.
            if (GameManager.GameState != eGameState.Playing)
            {
                return;
            }

            // Pausing first moves Playing to Paused. The state is then overwritten so that
            // OnQuitMenuClose can tell the pause came from the quit menu.
            OnGame_Pause();
            this.GameState = eGameState.QuitMenuOpened;
        }

        /// <summary>
        /// Notifies the component that the Quit Menu has been Close.
        /// </summary>
        public void OnQuitMenuClose()
        {
            // A pause from any other source is left alone when the quit menu closes.
            if (this.GameState == eGameState.QuitMenuOpened)
            {
                OnGame_UnPause();
            }
        }

        #endregion

        #region IGameLoopEvents implementation

        /// <summary>
        /// Restart the game.
        /// </summary>
        public virtual void RestartGame()
        {
            RestartGame(FullReload);
        }

        /// <summary>
        /// Restart the game, full or soft.
        /// </summary>
        /// <param name="i_FullReload"> whether or not it should be a full reload. </param>
        public virtual void RestartGame(bool i_FullReload)
        {
            // A full reload marks the state IsReloading before reloading the main scene. A soft
            // one kills all tweens without completing them, restores normal time scale and runs
            // OnCoreLoop_Reset, which returns the state to Idle and clears used continues.
            if (i_FullReload)
            {
                GameState = eGameState.IsReloading;
                GameSceneManager.ReloadMainScene();
            }
            else
            {
                DOTween.KillAll(false);
                Time.timeScale = 1.0f;
                Singleton<LifeCycleManager>.Instance.OnCoreLoop_Reset();
            }
        }

        private void tryShowInterstitial()
        {
            Debug.Log(name + "-" + "tryShowInterstitial" + "(): CurrContinuesAmount: " + CurrContinuesAmount + " SessionAttempts: " +    StorageManager.StorageData.SessionAttempts + " InterstitialGameOverCounter: " + RemoteSettingsManager.GameRemoteSettings.InterstitialGameOverCounter);

            // With InterstitialGameOverCounter 3, attempts 3, 6 and 9 show an ad. The counter
            // check keeps the modulo from dividing by zero, and the attempt check skips zero
            // attempts.
            if (StorageManager.StorageData.SessionAttempts > 0 &&
                RemoteSettingsManager.GameRemoteSettings.InterstitialGameOverCounter > 0 &&
                StorageManager.StorageData.SessionAttempts % RemoteSettingsManager.GameRemoteSettings.InterstitialGameOverCounter == 0)
            {
                AdsMediationManager.ShowInterstitial();
            }
        }

        #endregion

        #region ICoreLoopEvents implementation

        public virtual void OnCoreLoop_Awake()
        {
            GameState = eGameState.Idle;
            CurrContinuesAmount = 0;
        }

        public virtual void OnCoreLoop_Start()
        {
        }

        #endregion

        #region IUpdateEvents implementation

        public virtual void OnUpdate_Update()
        {
        }
        #endregion

        #region IFixedUpdateEvents implementation

        public virtual void OnFixedUpdate_Update()
        {
        }
        #endregion

        #region ICoreLoopEvents implementation

        public virtual void OnCoreLoop_End()
        {
        }

        public virtual void OnCoreLoop_Reset()
        {
            GameState = eGameState.Idle;
            CurrContinuesAmount = 0;
        }

        #endregion

        #region IGameLoopEvents implementation

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {
            GameMode = i_GameMode;
            Singleton<LifeCycleManager>.Instance.OnGame_ModeSelection(i_GameMode);
        }

        public virtual void OnGame_Start()
        {
            this.GameState = eGameState.Playing;
            Singleton<LifeCycleManager>.Instance.OnGame_Start();
        }

        public virtual void OnGame_Reset()
        {
            GameState = eGameState.Idle;
            Singleton<LifeCycleManager>.Instance.OnGame_Reset();
            // Used continues are cleared after listeners hear of the reset.
            CurrContinuesAmount = 0;
        }

        public virtual void OnGame_Pause()
        {
            // Only Playing becomes Paused, so a pause during GamePreOver or GameOver keeps that
            // state, yet listeners are still notified.
            if (this.GameState == eGameState.Playing)
            {
                this.GameState = eGameState.Paused;
            }

            Singleton<LifeCycleManager>.Instance.OnGame_Pause();
        }

        public virtual void OnGame_UnPause()
        {
            if (this.GameState == eGameState.Paused ||
                this.GameState == eGameState.QuitMenuOpened)
            {
                this.GameState = eGameState.Playing;
            }

            Singleton<LifeCycleManager>.Instance.OnGame_UnPause();
        }

        public virtual void OnGame_Continue()
        {
            // Only a continue taken from the continue offer uses up one of the allowed continues.
            if (GameState == eGameState.GamePreOver)
            {
                CurrContinuesAmount++;
            }

            GameState = eGameState.Playing;


            Singleton<LifeCycleManager>.Instance.OnGame_Continue();
        }

        public virtual void OnGame_OnGamePreOver()
        {
            GameState = eGameState.GamePreOver;
            Singleton<LifeCycleManager>.Instance.OnGame_OnGamePreOver();
            MenuManager.OpenMenuScreen(ContinueScreenName);
        }

        public virtual void OnGame_OnGameOver()
        {
            // A game over while continues remain and no offer is showing is routed to the offer
            // instead. Once in GamePreOver, or with all continues used, the session ends.
            if (GameState != eGameState.GamePreOver && CurrContinuesAmount < MaxContinuesAmount)
            {
                this.OnGame_OnGamePreOver();
            }
            else
            {
                // Counted before tryShowInterstitial runs, so the first game over after launch
                // makes SessionAttempts 1.
                StorageManager.StorageData.SessionAttempts++;
                StorageManager.StorageData.TotalSessionAttempts++;

                GameState = eGameState.GameOver;
                Singleton<LifeCycleManager>.Instance.OnGame_OnGameOver();

                tryShowInterstitial();
                GameManager.RestartGame();
            }
        }

        #endregion

        #region ILevelEvents implementation

        public virtual void OnLevel_Start(LevelData i_LevelData)
        {
        }

        public virtual void OnLevel_Complete(LevelData i_LevelData)
        {
            GameState = eGameState.Finished;
        }

        public virtual void OnLevel_Fail(LevelData i_LevelData)
        {
        }

        #endregion
        public virtual void OnInit_AppLaunch()
        {
            // IMPORTANT: Reset the SessionAttempts at App Launch!
            StorageManager.StorageData.SessionAttempts = 0;
        }

        public virtual void OnInit_Init()
        {
        }
    }
}
