/*
 * Controls ad display. When remote settings arrive, it sets up the mediation network and a Unity
 * video provider once, then after a short delay shows the banner and can show an interstitial on
 * first availability. Each show path checks, in order, remote ad enablement, the flag for that ad
 * format and the player's RemoveAds purchase. Reward videos try the mediation network first and
 * fall back to the Unity provider, muting sounds that were playing while the video runs.
 * AdsMediationManager is an empty subclass of the base, which holds all of this logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using LorvaTor;

public class AdsMediationManager : AdsMediationManagerBase
{
}

namespace LorvaTor
{
    /// <summary>
    /// Setup starts from the remote-settings callback, not from a start method in this class.
    /// </summary>
    public class AdsMediationManagerBase : LifeCycleAttacher, IRemoteSettingsEvents
    {
        [TitleAttribute("GDPR")] public bool GDPRConsent = true;
        [TitleAttribute("Mediation Networks")] public HeyZapMediation HeyZapMediation = new HeyZapMediation();

        public UnityVideo UnityVideo = new UnityVideo();

        [TitleAttribute("Debug", null, TitleAlignments.Left, true, true)]
        public GameObject DebugButtons;

        private Action m_RewardVideoCallback = null;
        private string m_Network;

        //Defines if the mediation has been initialized
        private bool m_IsInit;

        //State of a pending interstitial video
        private bool m_IsInterstitialWaitingToShow;
        /// <summary>
        /// Counts taps toward the five needed to reveal DebugButtons; it resets only after a
        /// successful reveal.
        /// </summary>
        private int m_TestSuiteDebugCounterClick;

        /// <summary>
        /// These callbacks, keyed by string and each taking a bool, are passed by reference to
        /// HeyZapMediation.Init during InitMediation.
        /// </summary>
        public Dictionary<string, Action<bool>> OnBannerStateChange = new Dictionary<string, Action<bool>>();

        /// <summary>
        /// The value is -1800, against the notifications manager's -500; LifeCycleAttacher decides
        /// how the number is applied.
        /// </summary>
        protected override int GetExecutionOrder()
        {
            return -1800;
        }

        /// <summary>
        /// The value is read from RemoteSettingsManager on each access, so every check sees the
        /// current remote settings, not a copy taken at setup.
        /// </summary>
        [ShowInInspector] GameRemoteSettings m_GameRemoteSettings => RemoteSettingsManager.GameRemoteSettings;

        public bool IsBannerVisible
        {
            get
            {
                // Returns false instead of throwing when no mediation object exists.
                if (HeyZapMediation == null)
                    return false;
                return HeyZapMediation.IsBannerVisible;
            }
        }

        protected virtual void OnAdsMediationInitialized()
        {
        }

        #region RemoteSettings

        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
        {
        }

        /// <summary>
        /// Every update leads to InitMediation whatever its state; the m_IsInit guard absorbs
        /// repeat updates.
        /// </summary>
        public virtual void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings,
            RemoteSettingsUpdateState i_UpdateState)
        {
            Debug.LogFormat("{0} : {1} UpdateState: {2}", this, "OnRemote_SettingsUpdate", i_UpdateState);

            onRemoteSettingsReady(i_GameRemoteSettings);
        }

        private void onRemoteSettingsReady(GameRemoteSettings i_GameRemoteSettings)
        {
            // Setup goes on after this check whatever it finds.
            ExtensionMethods.ShowDebugErrorIfNull<GameRemoteSettings>(m_GameRemoteSettings, name, "onRemoteSettingsReady",
                "m_GameRemoteSettings");

            InitMediation();
        }

        #endregion

        #region Mediation

        public bool IsAdsMediationEnabled()
        {
            // Ads count as off only when both the Firebase flag and the game settings flag are
            // false. If either one is true, ads are on.
            if (!RemoteSettingsManager.FirebaseRemoteConfig.IsAdsEnabled &&
                !RemoteSettingsManager.GameRemoteSettings.IsAdsEnabled)
            {
                Debug.LogWarningFormat("{0}-{1}: Ads are not enabled by remote", name,
                    Utils.GetFuncName("IsAdsMediationEnabled"));
                return false;
            }
            else
            {
                return true;
            }
        }

        public void InitMediation()
        {
            if (!IsAdsMediationEnabled())
                return;

            // The flag is set before any provider call, so every later call takes the else branch.
            if (!m_IsInit)
            {
                m_IsInit = true;

                // A remote id of 0 means unset and falls back to the GameSettings string. Any
                // other number is used as its decimal text, so 12345 becomes "12345".
                string UnityIDAndroid = m_GameRemoteSettings.UnityIdAndroid != 0
                    ? m_GameRemoteSettings.UnityIdAndroid.ToString()
                    : GlobalConfig<GameSettings>.Instance.AdsMediation.UnityIDAndroid;

                string UnityIDIos = m_GameRemoteSettings.UnityIdIOS != 0
                    ? m_GameRemoteSettings.UnityIdIOS.ToString()
                    : GlobalConfig<GameSettings>.Instance.AdsMediation.UnityIDIOS;

                Debug.Log("AdsMediation Initialization...");
                Debug.Log("UnityRemoteID, Android: " + UnityIDAndroid + " IOS: " + UnityIDIos);

                // The mediation network is set up first and the Unity provider second. The
                // subclass hook OnAdsMediationInitialized runs only after both.
                HeyZapMediation.Init(ref OnBannerStateChange);

                UnityVideo.Init(UnityIDAndroid, UnityIDIos, "rewardedVideo");

                OnAdsMediationInitialized();

                // Invoke finds LateStart by name, 1.5 seconds later; renaming that method would
                // silently stop the delayed banner and launch-interstitial setup.
                Invoke("LateStart", 1.5f);
            }
            else
            {
                Debug.LogFormat("{0}-InitMediation() already initialized", name);
            }
        }

        private void LateStart()
        {
            if (m_GameRemoteSettings.IsBannerEnabled)
                ShowBanner();

            if (m_GameRemoteSettings.IsShowInterstitialOnLaunch)
                HeyZapMediation.OnInterstitialAvailable += showInterstitialOnFirstLaunch;

            Debug.LogFormat("{0}-LateStart()", name);
        }

        /// <summary>
        /// The handler unsubscribes itself on first firing, so only the first interstitial that
        /// becomes available after launch is shown.
        /// </summary>
        private void showInterstitialOnFirstLaunch()
        {
            HeyZapMediation.OnInterstitialAvailable -= showInterstitialOnFirstLaunch;

            ShowInterstitial();
        }

        public void ShowBanner()
        {
            if (!IsAdsMediationEnabled())
                return;

            if (m_GameRemoteSettings.IsBannerEnabled)
            {
                if (!StorageManager.StorageData.RemoveAds)
                {
                    HeyZapMediation.ShowBanner();
                }
                else
                {
                    Debug.LogWarningFormat("{0}: Not showing Banner, player bought Removed Ads", name);
                }
            }
            else
            {
                Debug.LogWarningFormat("{0}: Banner is disabled by RemoteSettings", name);
            }
        }

        /// <summary>
        /// Hiding skips every enablement check, so it works even when ads are off remotely or
        /// removed; RemoveAds depends on this.
        /// </summary>
        public void HideBanner()
        {
            HeyZapMediation.HideBanner();
        }


        public void ShowInterstitial()
        {
            if (!IsAdsMediationEnabled())
                return;

            if (m_GameRemoteSettings.IsInterstitialEnabled)
            {
                // When no interstitial is loaded or ads were removed, the request is recorded in
                // m_IsInterstitialWaitingToShow and nothing is shown now.
                if (IsInterstitialLoaded() && !StorageManager.StorageData.RemoveAds)
                {
                    m_IsInterstitialWaitingToShow = false;

                    HeyZapMediation.ShowInterstitial();
                }
                else
                {
                    m_IsInterstitialWaitingToShow = true;

                    if (StorageManager.StorageData.RemoveAds)
                        Debug.LogFormat("{0}: ShowInterstitial: Interstitial is not available, player bought RemoveAds",
                            name);
                    else
                        Debug.LogFormat("{0}: ShowInterstitial: Interstitial is not available", name);
                }
            }
            else
            {
                Debug.LogFormat("{0}: Interstitial is disabled by RemoteSettings", name);
            }
        }

        public void ShowRewardVideo()
        {
            ShowRewardVideo(null, null, null);
        }

        public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
        {
            // With ads off, the success callback still runs with "None", and neither the start nor
            // the end callback runs.
            if (!IsAdsMediationEnabled())
            {
                i_RewardVideoSuccess.InvokeSafe("None");
                return;
            }

            // Only sources that are playing and unmuted at this moment are captured. Sources muted
            // beforehand therefore stay muted after the video, and both lambdas below share this
            // array.
            var audioSources = FindObjectsOfType<AudioSource>()
                .Where((audioSource) => audioSource.isPlaying && !audioSource.mute).ToArray();

            // muteSfx mutes before the caller's start callback, and OnVideoFinish unmutes before
            // the end callback.
            Action muteSfx       = () => { foreach (AudioSource audioSource in audioSources) audioSource.mute = true; i_RewardVideoStart.InvokeSafe(); };
            Action OnVideoFinish = () => { foreach (AudioSource audioSource in audioSources) audioSource.mute = false; i_RewardVideoEnd.InvokeSafe(); };

            // In the editor no network is contacted. The watched counter goes up, the shown event
            // fires, then start, success with "None" and end run at once, in that order.
            if (Application.isEditor)
            {
                Debug.LogFormat("{0}-{1}(): Showing a reward video...", name, nameof(ShowRewardVideo));

                Managers.Instance.Global.Storage.StorageData.TotalVideosWatched++;
                LifeCycleManager.Instance.OnAds_RewardVideoShown("EditorAds", true);

                muteSfx.InvokeSafe();
                i_RewardVideoSuccess.InvokeSafe("None");
                OnVideoFinish.InvokeSafe();
                return;
            }

            // Outside the editor, a path that shows nothing invokes none of the caller's
            // callbacks, whether it ends in remote disablement, RemoveAds or no-fill.
            if (m_GameRemoteSettings.IsVideosEnabled)
            {
                if (!StorageManager.StorageData.RemoveAds)
                {
                    if (HeyZapMediation.IsRewardVideoAvailable())
                    {
                        Debug.LogErrorFormat("{0}-{1}(): Showing an HeyZap reward video...", name, nameof(ShowRewardVideo));
                        HeyZapMediation.ShowRewardVideo(i_RewardVideoSuccess, muteSfx, OnVideoFinish);
                    }
                    else if (UnityVideo.IsRewardVideoAvailable())
                    {
                        Debug.LogErrorFormat("{0}-{1}(): Showing a UnityAds reward video...", name, nameof(ShowRewardVideo));
                        UnityVideo.ShowReward(i_RewardVideoSuccess, muteSfx, OnVideoFinish);
                    }
                    else
                    {
                        Debug.LogErrorFormat("{0}-{1}(): HeyZap + UnityAds return with no-fill", nameof(AdsMediationManager), nameof(ShowRewardVideo));
                        AnalyticsManager.LogEvent("Ads_NoFill", "HeyZap + UnityAds RewardVideo NoFill");
                    }
                }
                else
                {
                    Debug.LogErrorFormat("{0}-{1}(): HeyZap + UnityAds, not showing video, player bought Removed Ads", nameof(AdsMediationManager), nameof(ShowRewardVideo));
                }
            }
            else
            {
                Debug.LogErrorFormat("{0}-{1}(): RewardVideo is disabled by RemoteSettings", name, nameof(ShowRewardVideo));
            }
        }

        #endregion

        //  _____       _    _   _                 _____                   
        // |  __ \     | |  | | (_)               |  __ \                  
        // | |  | | ___| |__| |_ _ _ __   __ _    | |  | |_   _ _ __ ___  
        // | |  | |/ _ \ '_ \ __| | '_ \ / _` |   | |  | | | | | '_ ` _ \ 
        // | |__| |  __/ |_) | |_| | | | | (_| |   | |__| | |_| | | | | | |
        // |_____/ \___|_.__/ \__|_|_| |_|\__, |   |_____/ \__,_|_| |_| |_|
        //                                 __/ |                           
        //                                |___/                         

        public void RequestBanner()
        {
            Debug.LogErrorFormat("{0}-{1}() is not implemented", name, "RequestBanner");
        }

        public void RequestInterstital()
        {
            Debug.LogErrorFormat("{0}-{1}() is not implemented", name, "RequestInterstital");
        }

        public bool IsInterstitialLoaded()
        {
            // Both load queries return false whenever ads are remotely off, before any network is
            // asked.
            return IsAdsMediationEnabled() && HeyZapMediation.IsInterstitialAvailable();
        }

        public bool IsRewardVideoLoaded()
        {
            // A reward video counts as loaded if either provider has one, which matches the
            // fallback order in ShowRewardVideo.
            return IsAdsMediationEnabled() && (HeyZapMediation.IsRewardVideoAvailable() || UnityVideo.IsRewardVideoAvailable());
        }

        public void ShowTestSuite()
        {
            HeyZapMediation.ShowTestSuite();
        }

        public void ShowTestSuiteDebugClick()
        {
            m_TestSuiteDebugCounterClick++;

            // At five taps DebugButtons appears only if the remote debug flag is set or the game
            // runs in the editor. Otherwise the counter keeps rising and each later tap repeats
            // the check.
            if (m_TestSuiteDebugCounterClick >= 5)
            {
                if (RemoteSettingsManager.GameRemoteSettings.IsAdsDebugEnabled || Application.isEditor)
                {
                    DebugButtons.SetActive(true);

                    m_TestSuiteDebugCounterClick = 0;

                    AnalyticsManager.LogEvent("Test", "ShowingAdsDebugButtons");
                }
                else
                {
                    Debug.LogErrorFormat("{0}:{1}(), Disabled by RemoteSettings", name, nameof(ShowTestSuiteDebugClick));
                }
            }
        }

        //Debug
        [Button]
        public void ToggleBannerVisiblityDebug()
        {
            // This flips the wrapper's visibility flag directly, without calling the show or hide
            // methods.
            HeyZapMediation.IsBannerVisible = !HeyZapMediation.IsBannerVisible;
        }

        /// <summary>
        /// Here the banner is only hidden. Later ads are blocked because the show methods read the
        /// RemoveAds flag from storage.
        /// </summary>
        public void RemoveAds()
        {
            HideBanner();
        }
    }
}
