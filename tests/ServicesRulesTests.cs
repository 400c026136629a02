// The rules behind the services: remote setting fallbacks, the timeout against a server update, the ads
// gating, the event buttons and the gesture timing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FirebaseWrapper;
using Heyzap;
using LorvaTor;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Remote = UnityEngine.RemoteSettings;

public class ServicesRulesTests : GameTest
{
    private ServicesTests.Recorder m_Recorder;

    /// <summary>Launches with these values on the Unity remote settings server and runs to that game time.</summary>
    private void LaunchWith(Dictionary<string, object> i_Unity, float i_Until)
    {
        Launch(0);
        i_Unity?.ToList().ForEach(pair => Remote.ServerValues[pair.Key] = pair.Value);
        m_Recorder = ServicesTests.Recorder.Attach();
        Wait(i_Until);
    }

    private static Dictionary<string, object> Values(params object[] i_KeyValues) =>
        Enumerable.Range(0, i_KeyValues.Length / 2).ToDictionary(i => (string)i_KeyValues[2 * i], i => i_KeyValues[2 * i + 1]);

    // Remote values only after a server update; missing keys and non-server completions give the defaults;
    // Firebase values over local defaults, refreshed in test mode, cached in production mode.
    [Fact]
    public void RemoteSettings_Fallbacks()
    {
        LaunchWith(null, 1);
        GameRemoteSettings settings = Global.RemoteSettings.GameRemoteSettings;
        Remote.ServerValues["IsBannerEnabled"] = true;
        Assert.False(settings.IsBannerEnabled);
        Remote.ForceUpdate();
        Assert.True(settings.IsBannerEnabled);
        Assert.Equal(6, settings.InterstitialGameOverCounter);
        Remote.ServerValues.Clear();
        Remote.ForceUpdate();
        Assert.False(settings.IsBannerEnabled);

        // Counts are relative: a Firebase reply left over from an earlier launch may bring one more update.
        RemoteSettingsManager manager = Global.RemoteSettings;
        Assert.True(WaitUntil(() => m_Recorder.Firebase.Count > 0, 10));
        Assert.Equal(1, manager.FirebaseRemoteConfig.MaxContinueAmount);
        lock (FirebaseRemote.ServerValues)
        {
            FirebaseRemote.ServerValues["MaxContinueAmount"] = 3;
        }
        manager.SetProductionMode();
        int updates = m_Recorder.Firebase.Count;
        manager.OnFirebaseInitialized();
        Assert.True(WaitUntil(() => m_Recorder.Firebase.Count > updates, 10));
        Assert.Equal(1, manager.FirebaseRemoteConfig.MaxContinueAmount);
        manager.SetTestMode();
        manager.OnFirebaseInitialized();
        Assert.True(WaitUntil(() => m_Recorder.Firebase.Last() == "True continues 3 main True", 10));

        updates = m_Recorder.Firebase.Count;
        manager.SimulatedFirebaseFetch();
        Assert.Equal(updates + 1, m_Recorder.Firebase.Count);
    }

    // A server completion before the timeout cancels it; a non-server one cancels it and reports nothing;
    // IsAmazingEnabled quits once the listeners are told.
    [Fact]
    public void RemoteSettings_TimeoutAgainstServerUpdate()
    {
        LaunchWith(null, 1);
        Remote.ServerValues["InterstitialGameOverCounter"] = 3;
        Remote.ForceUpdate();
        Wait(1.9f);
        Assert.Empty(m_Recorder.Log);
        Wait(0.2f);
        Assert.Equal("ServerUpdate counter 3 at 3.0", m_Recorder.Log.Single());
        Wait(10);
        Assert.Single(m_Recorder.Log);

        LaunchWith(null, 1);
        Remote.ForceUpdate();
        Wait(11);
        Assert.Empty(m_Recorder.Log);
        Assert.False(HeyzapAds.IsStarted);

        LaunchWith(Values("IsAmazingEnabled", true), 9.9f);
        Assert.False(EngineHost.HasQuit);
        Wait(0.2f);
        Assert.True(EngineHost.HasQuit);
        Assert.StartsWith("Timeout", m_Recorder.Log.Single());
    }

    // The ads are off only when both the Firebase and the game flag turn them off; off, a reward video
    // request still calls back with "None".
    [Fact]
    public void Ads_MediationNeedsBothFlagsOff()
    {
        foreach ((bool firebase, bool game) in new[] { (false, true), (true, false), (false, false) })
        {
            Launch(0);
            // The designer's local Firebase default (the Firebase server has no value).
            typeof(FirebaseRemoteConfig).GetField("m_IsAdsEnabledDefault", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Global.RemoteSettings.FirebaseRemoteConfig, firebase);
            Remote.ServerValues["IsAdsEnabled"] = game;
            Wait(12);
            Assert.Equal(firebase || game, HeyzapAds.IsStarted);
            Assert.Equal(firebase || game, Global.Ads.IsRewardVideoLoaded());
        }

        string network = null;
        Global.Ads.ShowRewardVideo(i_Network => network = i_Network);
        Assert.Equal("None", network);
        Assert.Equal(0, HZIncentivizedAd.ShowCount);
    }

    // The banner needs IsBannerEnabled and no RemoveAds.
    [Fact]
    public void Ads_BannerNeedsFlagAndNoRemoveAds()
    {
        LaunchWith(null, 12);
        Global.Ads.ShowBanner();
        Assert.False(HZBannerAd.IsVisible);

        LaunchWith(Values("IsBannerEnabled", true), 11);
        Data.RemoveAds = true;
        Wait(1);
        Global.Ads.ShowBanner();
        Assert.False(HZBannerAd.IsVisible);
    }

    // An interstitial needs IsInterstitialEnabled, a loaded ad and no RemoveAds.
    [Fact]
    public void Ads_InterstitialGating()
    {
        LaunchWith(null, 12);
        Global.Ads.ShowInterstitial();
        Assert.Equal(0, HZInterstitialAd.ShowCount);

        LaunchWith(Values("IsInterstitialEnabled", true), 10.5f);
        Global.Ads.ShowInterstitial();
        Assert.Equal(0, HZInterstitialAd.ShowCount);
        Assert.DoesNotContain(ServicesTests.Hits, hit => hit.Contains("NoFill")); // not loaded: Heyzap is not asked
        Wait(2);
        Global.Ads.ShowInterstitial();
        Assert.Equal(1, HZInterstitialAd.ShowCount);
        Assert.Contains("Interstitial stand-in True", m_Recorder.Log);
        Data.RemoveAds = true;
        Wait(2.5f);
        Global.Ads.ShowInterstitial();
        Assert.Equal(1, HZInterstitialAd.ShowCount);
    }

    // Set to show on launch, the first interstitial available shows by itself.
    [Fact]
    public void Ads_InterstitialOnLaunch()
    {
        LaunchWith(Values("IsInterstitialEnabled", true, "IsShowInterstitialOnLaunch", true), 14);
        Assert.Equal(1, HZInterstitialAd.ShowCount);
    }

    // Reward video from Heyzap first, then Unity Ads; none ready is logged as no-fill; RemoveAds shows none;
    // in the editor it is simulated: start, success, end at once.
    [Fact]
    public void Ads_RewardVideoOrderNoFillAndEditor()
    {
        LaunchWith(null, 1);
        List<string> networks = new List<string>();
        Global.Ads.ShowRewardVideo(networks.Add);
        Assert.Contains("Ads_NoFill/HeyZap + UnityAds RewardVideo NoFill//0", ServicesTests.Hits);

        Wait(12);
        Global.Ads.ShowRewardVideo(networks.Add);
        Global.Ads.ShowRewardVideo(networks.Add);
        Assert.Equal(new[] { HeyzapAds.Network, "UnityAds" }, networks);
        Assert.Equal(1, HZIncentivizedAd.ShowCount);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.ShownPlacements);
        Assert.Equal(2, Data.TotalVideosWatched);

        Data.RemoveAds = true;
        Wait(2.5f);
        Global.Ads.ShowRewardVideo(networks.Add);
        Assert.Equal(2, networks.Count);

        Application.isEditor = true;
        Global.Ads.ShowRewardVideo(i_Network => networks.Add("success " + i_Network), () => networks.Add("start"), () => networks.Add("end"));
        Assert.Equal(new[] { "start", "success None", "end" }, networks.Skip(2));
        Assert.Equal(3, Data.TotalVideosWatched);
        Assert.Equal("RewardVideo EditorAds True", m_Recorder.Log.Last());
    }

    // The debug panel stays hidden when remote settings do not allow it, outside the editor.
    [Fact]
    public void AdsDebug_NotAllowedStaysHidden_EditorShows()
    {
        LaunchWith(null, 12);
        for (int i = 0; i < 6; i++)
        {
            Global.Ads.ShowTestSuiteDebugClick();
        }
        Assert.False(Global.Ads.DebugButtons.activeSelf);

        Application.isEditor = true;
        Global.Ads.ShowTestSuiteDebugClick();
        Assert.True(Global.Ads.DebugButtons.activeSelf);
    }

    // The ads events button tells the ads listeners (default arguments); the core loop buttons wake and reset
    // the core loop; an unknown FunctionName binds nothing.
    [Fact]
    public void EventButtons_AdsCoreLoopAndUnknownName()
    {
        LaunchWith(null, 1);
        ServicesTests.EventButton<AdsMediationEventsBehaviour>("OnAds_RewardVideoShown");
        Tap("OnAds_RewardVideoShown");
        Assert.Equal("RewardVideo  False", m_Recorder.Log.Last());

        Tap("Play Button");
        ServicesTests.EventButton<InitializationEventsBehaviour>("OnCoreLoop_Reset");
        Tap("OnCoreLoop_Reset");
        Assert.Equal(eGameState.Idle, Game.GameState);
        Tap("Play Button");
        ServicesTests.EventButton<InitializationEventsBehaviour>("OnCoreLoop_Awake");
        Tap("OnCoreLoop_Awake");
        Assert.Equal(eGameState.Idle, Game.GameState);

        using ServicesTests.LogCapture log = new ServicesTests.LogCapture();
        ServicesTests.EventButton<GameLoopEventsBehaviour>("OnGame_Nothing");
        Tap("Event Button");
        Assert.Contains("ButtonBehaviour not set on GameObject: Event Button", log.ToString());
    }

    // Two quick releases make a double click and no click; a hold on the second down runs out the click
    // window at its own pace and, held on, makes one press and no click, and a tap after it clicks again; a move
    // while held drags by the frame's movement, and keeping still after it makes one press; inactive input ignores
    // all.
    [Fact]
    public void Gestures_Timing()
    {
        LaunchWith(null, 1);
        InputManager input = Global.Input;
        List<string> log = m_Recorder.Log;
        GameObject target = Object("Input Button");

        input.OnMouse_Down(target);
        input.OnMouse_Up(target);
        Wait(0.1f);
        input.OnMouse_Down(target);
        input.OnMouse_Up(target);
        Wait(0.5f);
        Assert.Equal("DoubleClick Input Button", Assert.Single(log, e => e.Contains("Click")));
        log.Clear();

        input.OnMouse_Down(target);
        input.OnMouse_Up(target);
        Wait(0.1f);
        input.OnMouse_Down(target);
        Wait(0.1f);
        Assert.DoesNotContain("Click Input Button", log);
        Wait(0.1f);
        Assert.Contains("Click Input Button", log);
        log.Clear();
        Wait(0.2f);
        Assert.DoesNotContain("Press", log);
        Wait(0.2f);
        Assert.Single(log, e => e == "Press");
        input.OnMouse_Up(target);
        Wait(0.5f);
        Assert.DoesNotContain(log, e => e.Contains("Click"));
        input.OnMouse_Down(target);
        Wait(0.1f);
        input.OnMouse_Up(target);
        Wait(0.5f);
        Assert.Contains("Click Input Button", log);
        log.Clear();

        input.OnMouse_Down(target);
        Input.mousePosition = new Vector3(10, 0, 0);
        Wait(0.6f);
        input.OnMouse_Up(target);
        Wait(0.5f);
        Assert.Contains("Drag 10", log);
        Assert.Single(log, e => e == "Press");
        Assert.DoesNotContain(log, e => e.Contains("Click"));
        log.Clear();

        input.Active = false;
        input.OnMouse_Down(target);
        input.OnMouse_Up(target);
        input.OnKeyboard_KeyDown(KeyCode.Space);
        Wait(0.5f);
        Assert.Empty(log);
    }
}
