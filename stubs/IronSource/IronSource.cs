// Stand-in for the ironSource SDK (IronSource*): loads succeed at once and shows of a ready ad raise the SDK's events.
using System;
using System.Reflection;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");
    public readonly string Description;

    private IronSourceBannerSize(string i_Description)
    {
        Description = i_Description;
    }
}

public enum IronSourceBannerPosition { BOTTOM }

public class IronSourceError
{
    public readonly int Code;
    public readonly string Description;

    public IronSourceError(int i_Code, string i_Description)
    {
        Code = i_Code;
        Description = i_Description;
    }

    public override string ToString()
    {
        return Code + " : " + Description;
    }
}

public class IronSourcePlacement
{
    private readonly string m_PlacementName;

    public IronSourcePlacement(string i_PlacementName)
    {
        m_PlacementName = i_PlacementName;
    }

    public string getPlacementName()
    {
        return m_PlacementName;
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; private set; } = new IronSourceConfig();
    public bool ClientSideCallbacks { get; private set; }

    static IronSourceConfig()
    {
        EngineHost.Resetting += () => Instance = new IronSourceConfig();
    }

    public void setClientSideCallbacks(bool status)
    {
        ClientSideCallbacks = status;
    }
}

/// <summary>The SDK's static events; the agent raises them.</summary>
public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    static IronSourceEvents()
    {
        // Drops every subscriber: each event's backing field is a static delegate field.
        EngineHost.Resetting += () =>
        {
            foreach (FieldInfo field in typeof(IronSourceEvents).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        };
    }

    internal static void BannerLoaded() => onBannerAdLoadedEvent?.Invoke();

    internal static void InterstitialReady() => onInterstitialAdReadyEvent?.Invoke();

    internal static void InterstitialShown()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void RewardedVideoAvailabilityChanged(bool i_Available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(i_Available);

    internal static void RewardedVideoShown(IronSourcePlacement i_Placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(i_Placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

/// <summary>The SDK agent: keeps what it was asked, and raises the events a real load or show would.</summary>
public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();

    public string AppKey { get; private set; }
    public string[] AdUnits { get; private set; }
    public bool AdaptersDebug { get; private set; }
    public bool IsPaused { get; private set; }
    public bool InterstitialReady { get; private set; }
    public bool RewardedVideoAvailable { get; private set; }
    public bool BannerLoaded { get; private set; }
    public bool BannerVisible { get; private set; }
    public IronSourceBannerSize BannerSize { get; private set; }
    public IronSourceBannerPosition BannerPosition { get; private set; }
    public int InterstitialShowCount { get; private set; }
    public int RewardedVideoShowCount { get; private set; }

    static IronSource()
    {
        EngineHost.Resetting += () => Agent = new IronSource();
    }

    public void setAdaptersDebug(bool enabled)
    {
        AdaptersDebug = enabled;
    }

    /// <summary>Starts the SDK; a rewarded video is available from then on.</summary>
    public void init(string appKey, params string[] adUnits)
    {
        AppKey = appKey;
        AdUnits = adUnits;
        // A rewarded video is marked available during init itself here. The real SDK loads videos
        // over the network after init and reports availability later, possibly as false.
        RewardedVideoAvailable = true;
        IronSourceEvents.RewardedVideoAvailabilityChanged(true);
    }

    public void onApplicationPause(bool isPaused)
    {
        IsPaused = isPaused;
    }

    public void validateIntegration()
    {
        // This stub only logs a fixed line. The real call checks the adapters and SDK setup and
        // logs what it finds.
        Debug.Log("IronSource: integration validated");
    }

    public void loadInterstitial()
    {
        // Loads always succeed at once here, raising the ready event inside the call. A real load
        // is asynchronous and can fail, raising onInterstitialAdLoadFailedEvent.
        InterstitialReady = true;
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady()
    {
        return InterstitialReady;
    }

    /// <summary>Shows a ready interstitial and uses it up.</summary>
    public void showInterstitial()
    {
        if (!InterstitialReady)
        {
            return;
        }
        InterstitialReady = false;
        InterstitialShowCount++;
        IronSourceEvents.InterstitialShown();
    }

    public bool isRewardedVideoAvailable()
    {
        return RewardedVideoAvailable;
    }

    /// <summary>Shows an available video, rewards it, and reports the next one available.</summary>
    public void showRewardedVideo()
    {
        if (!RewardedVideoAvailable)
        {
            return;
        }
        RewardedVideoShowCount++;
        IronSourceEvents.RewardedVideoShown(new IronSourcePlacement("DefaultRewardedVideo"));
        // The next video is available at once here. The real SDK loads it over the network first.
        IronSourceEvents.RewardedVideoAvailabilityChanged(true);
    }

    /// <summary>Loads the banner, which shows at once.</summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        BannerSize = size;
        BannerPosition = position;
        // The banner loads and shows at once and never fails here, whereas a real load can raise
        // onBannerAdLoadFailedEvent.
        BannerLoaded = true;
        BannerVisible = true;
        IronSourceEvents.BannerLoaded();
    }

    public void destroyBanner()
    {
        BannerLoaded = false;
        BannerVisible = false;
    }

    public void hideBanner()
    {
        BannerVisible = false;
    }

    public void displayBanner()
    {
        BannerVisible = BannerLoaded;
    }
}
