/*
 * Wires IronSource ad callbacks to log messages and wraps the IronSource agent calls for banners,
 * interstitials and rewarded videos. IronSourceMediation.Init creates the three listener objects
 * and calls their Start methods to subscribe to the static IronSourceEvents before initialising
 * the agent. It then loads an interstitial and, through Test, validates the integration and loads
 * a bottom banner. The Show methods check readiness first and do nothing when no ad is ready, and
 * the listener handlers only log.
 */
using System.Runtime.CompilerServices;
using Sirenix.OdinInspector;
using UnityEngine.Advertisements;

public class IronSourceBanner
{
    /// <summary>
    /// Subscribes to static events, so each extra call to Start adds another subscription and every
    /// event is then logged once per call.
    /// </summary>
    public void Start()
    {
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        UnityEngine.Debug.Log("IronSource Banner ctor");
    }

    void BannerAdLoadedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceBanner), "BannerAdLoadedEvent");
    }

    void BannerAdLoadFailedEvent(IronSourceError i_Error)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceBanner), "BannerAdLoadFailedEvent", i_Error);
    }
}

/// <summary>
/// Logs every interstitial lifecycle event the agent raises; it keeps no state and does not reload
/// after a close or failure.
/// </summary>
public class IronSourceInterstitial
{
    public void Start()
    {
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
        UnityEngine.Debug.Log("IronSource Interstitial ctor");
    }

    void InterstitialAdLoadFailedEvent(IronSourceError i_Error)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceInterstitial), "InterstitialAdLoadFailedEvent", i_Error);
    }

    void InterstitialAdShowSucceededEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), "InterstitialAdShowSucceededEvent");
    }

    void InterstitialAdShowFailedEvent(IronSourceError i_Error)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1} Error:{2}", nameof(IronSourceInterstitial), "InterstitialAdShowFailedEvent", i_Error);
    }

    void InterstitialAdClickedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), "InterstitialAdClickedEvent");
    }

    void InterstitialAdClosedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), "InterstitialAdClosedEvent");
    }

    void InterstitialAdReadyEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), "InterstitialAdReadyEvent");
    }

    void InterstitialAdOpenedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", nameof(IronSourceInterstitial), "InterstitialAdOpenedEvent");
    }

    void InterstitialAdRewardedEvent()
    {
        UnityEngine.Debug.Log("unity-script: I got InterstitialAdRewardedEvent");
    }
}

/// <summary>
/// Rewarded video listener that tags each log line with Name and the calling handler's name from
/// FuncName.
/// </summary>
public class IronSourceRewardVideo
{
    public string Name => "IronSourceRewardVideo";

    /// <summary>
    /// CallerMemberName makes the compiler pass the calling member's name, so inside
    /// RewardedVideoAdClosedEvent the call FuncName() returns "RewardedVideoAdClosedEvent".
    /// </summary>
    public string FuncName([CallerMemberName] string i_FuncName = "")
    {
        return i_FuncName;
    }

    public void Start()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    void RewardedVideoAdOpenedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", this.Name, FuncName());
    }

    void RewardedVideoAdClosedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", this.Name, FuncName());
    }

    /// <summary>
    /// Called when rewarded video availability changes; the new flag is logged next to the handler
    /// name.
    /// </summary>
    void RewardedVideoAvailabilityChangedEvent(bool i_Available)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}, Available: {2}", this.Name, FuncName(), i_Available);
    }

    void RewardedVideoAdStartedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", this.Name, FuncName());
    }

    void RewardedVideoAdEndedEvent()
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}", this.Name, FuncName());
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement i_Placement)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1}, {2}", this.Name, FuncName(), i_Placement.getPlacementName());
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError i_Error)
    {
        UnityEngine.Debug.LogErrorFormat("{0}: {1} Error:{2}", this.Name, FuncName(), i_Error);
    }
}

/// <summary>
/// Owns the three listener objects and is the entry point for requesting and showing ads through
/// the static IronSource agent.
/// </summary>
public class IronSourceMediation
{
    public const string IronSourceAndroidID = "YOUR_IRONSOURCE_APP_KEY";

    public IronSourceBanner Banner;
    public IronSourceInterstitial Interstitial;
    public IronSourceRewardVideo RewardVideo;

    public UnityEngine.GameObject IronSourceEventsPrefab;

    public string Name => "IronSourceRewardVideo";

    private void Init()
    {
        // Client-side callbacks and adapter debug logging are configured before the agent is
        // initialised below.
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        IronSource.Agent.setAdaptersDebug(true);

        Banner = new IronSourceBanner();
        Interstitial = new IronSourceInterstitial();
        RewardVideo = new IronSourceRewardVideo();

        // Listeners subscribe before the agent is initialised, so events from init and the first
        // loads reach their handlers.
        Banner.Start();
        Interstitial.Start();
        RewardVideo.Start();

        // Initialises the agent with the app key for the rewarded video, interstitial, offerwall
        // and banner ad units.
        IronSource.Agent.init(IronSourceAndroidID, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL,
            IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER);

        // Starts loading the first interstitial so ShowInterstitial can find one ready later.
        IronSource.Agent.loadInterstitial();

        Test();
    }

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public void Test()
    {
        // validateIntegration checks the SDK and adapter setup and reports it in the log; the
        // banner load that follows uses the same size and position as RequestBanner.
        IronSource.Agent.validateIntegration();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }


    public void RequestBanner()
    {
        // Destroying first means the new banner replaces the current one instead of adding a
        // second.
        IronSource.Agent.destroyBanner();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }

    public void HideBanner()
    {
        UnityEngine.Debug.LogError("HideBanner");
        IronSource.Agent.hideBanner();
    }

    public void ShowBanner()
    {
        UnityEngine.Debug.LogError("ShowBanner");
        IronSource.Agent.displayBanner();
    }


    public void RequestInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    /// <summary>
    /// When no interstitial is ready the call only logs and does not request a new one, so
    /// RequestInterstitial, or the initial load in Init, must have finished first.
    /// </summary>
    public void ShowInterstitial()
    {
        UnityEngine.Debug.LogErrorFormat("Is Interstitial Ready: {0}", IronSource.Agent.isInterstitialReady());

        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
    }


    public void ShowRewardVideo()
    {
        UnityEngine.Debug.LogErrorFormat("Is RewardVideo Ready: {0}", IronSource.Agent.isRewardedVideoAvailable());

        // As in ShowInterstitial, an unavailable video is skipped with only the readiness log.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }
}
