// The services: remote settings, ads, ads debug, event buttons, gestures and keys,
// analytics, web text, the IronSource wrapper, the serialized dictionary and the analytics key/value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Heyzap;
using LorvaTor;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>A listener joined to the life cycle as any attacher is; it writes down what it is told.</summary>
    public class Recorder : LifeCycleAttacher, IRemoteSettingsEvents, IMouseInputEvents, IKeyboardInputEvents, IAdsEvents
    {
        public static int MainThread;
        public readonly List<string> Log = new List<string>(), Firebase = new List<string>();

        public static Recorder Attach()
        {
            MainThread = Environment.CurrentManagedThreadId;
            return new GameObject("Recorder").AddComponent<Recorder>();
        }

        public void OnRemote_SettingsUpdate(GameRemoteSettings s, RemoteSettingsUpdateState state) => Log.Add($"{state} counter {s.InterstitialGameOverCounter} at {Time.time:0.0}");
        public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig c, bool ok) => Firebase.Add($"{ok} continues {c.MaxContinueAmount} main {Environment.CurrentManagedThreadId == MainThread}");
        public void OnMouse_Down(GameObject o) => Log.Add("Down " + o.name);
        public void OnMouse_Hold(GameObject o) => Log.Add("Hold");
        public void OnMouse_Up(GameObject o) => Log.Add("Up " + o.name);
        public void OnMouse_Click(GameObject o) => Log.Add("Click " + o.name);
        public void OnMouse_DoubleClick(GameObject o) => Log.Add("DoubleClick " + o.name);
        public void OnMouse_Press(GameObject o) => Log.Add("Press");
        public void OnMouse_Drag(GameObject o, Vector2 delta) => Log.Add($"Drag {delta.x:0}");
        public void OnKeyboard_KeyDown(KeyCode key) => Log.Add("KeyDown " + key);
        public void OnKeyboard_KeyHold(KeyCode key) => Log.Add("KeyHold " + key);
        public void OnKeyboard_KeyUp(KeyCode key) => Log.Add("KeyUp " + key);
        public void OnAds_BannerShown(string network, bool ok) => Log.Add($"Banner {network} {ok}");
        public void OnAds_InterstitialShown(string network, bool ok) => Log.Add($"Interstitial {network} {ok}");
        public void OnAds_RewardVideoShown(string network, bool ok) => Log.Add($"RewardVideo {network} {ok}");
    }

    internal static List<string> Hits => Object("Managers").GetComponent<GoogleAnalyticsV4>().SentHits;

    /// <summary>Captures the engine's log (standard output) until disposed.</summary>
    internal sealed class LogCapture : StringWriter
    {
        private readonly TextWriter m_Console = Console.Out;
        public LogCapture() => Console.SetOut(this);
        protected override void Dispose(bool i_Disposing) => Console.SetOut(m_Console);
    }

    /// <summary>A UI button with a label and the event behaviour, its FunctionName set before the object is enabled.</summary>
    internal static GameObject EventButton<T>(string i_Function) where T : ButtonBehaviour
    {
        GameObject go = new GameObject("Event Button", typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<Button>();
        GameObject label = new GameObject("Label", typeof(RectTransform));
        label.transform.SetParent(go.transform, false);
        label.AddComponent<Text>();
        go.AddComponent<T>().FunctionName = i_Function;
        go.SetActive(true);
        return go;
    }

    // The timeout reports the defaults; a later server completion reports 2 s after it, its values over the
    // defaults; Firebase's fetched values come on the main thread.
    [Fact]
    public void RemoteSettings_TimeoutServerUpdateAndFirebaseFetch()
    {
        Launch(0);
        lock (FirebaseWrapper.FirebaseRemote.ServerValues)
        {
            FirebaseWrapper.FirebaseRemote.ServerValues["MaxContinueAmount"] = 2;
        }
        Recorder recorder = Recorder.Attach();

        Wait(Global.RemoteSettings.RemoteSettingsTimeoutSeconds - 0.1f);
        Assert.Empty(recorder.Log);
        Wait(0.6f);
        Assert.Equal(new[] { "Timeout counter 6 at 10.0" }, recorder.Log);

        UnityEngine.RemoteSettings.ServerValues["InterstitialGameOverCounter"] = 3;
        UnityEngine.RemoteSettings.ForceUpdate();
        Wait(1.9f);
        Assert.Single(recorder.Log);
        Wait(0.2f);
        Assert.Equal("ServerUpdate counter 3 at 12.5", recorder.Log.Last());
        Assert.Equal(3, Global.RemoteSettings.GameRemoteSettings.InterstitialGameOverCounter);

        Assert.True(WaitUntil(() => recorder.Firebase.Count > 0, 10));
        Assert.All(recorder.Firebase, update => Assert.Equal("True continues 2 main True", update));
    }

    // A settings update starts the mediation once; the enabled banner shows; RemoveAds hides it and tells
    // the banner listeners.
    [Fact]
    public void Ads_StartOnSettingsUpdate_BannerAndRemoveAds()
    {
        Launch();
        UnityEngine.RemoteSettings.ServerValues["IsBannerEnabled"] = true;
        UnityEngine.RemoteSettings.ServerValues["UnityIdAndroid"] = 1234;
        Wait(10);
        Assert.True(HeyzapAds.IsStarted);
        Assert.Equal("1234", Advertisement.GameId);
        Assert.False(HZBannerAd.IsVisible);
        Wait(1);
        Assert.True(HZBannerAd.IsVisible);
        Assert.True(Global.Ads.IsBannerVisible);

        UnityEngine.RemoteSettings.ServerValues["UnityIdAndroid"] = 5678;
        UnityEngine.RemoteSettings.ForceUpdate();
        Wait(2.5f);
        Assert.Equal("1234", Advertisement.GameId);

        bool? told = null;
        Global.Ads.OnBannerStateChange["test"] = i_Shown => told = i_Shown;
        Global.Ads.RemoveAds();
        Assert.False(HZBannerAd.IsVisible);
        Assert.False(told);
    }

    // Five taps on the hidden counter show the debug panel when allowed; its buttons reach the ads manager.
    [Fact]
    public void AdsDebug_FiveTapsShowPanel_ButtonsReachAds()
    {
        Launch();
        UnityEngine.RemoteSettings.ServerValues["IsAdsDebugEnabled"] = true;
        UnityEngine.RemoteSettings.ServerValues["IsBannerEnabled"] = true;
        Wait(11.5f);
        for (int i = 0; i < 4; i++)
        {
            Tap("Ads Debug Counter");
        }
        Assert.False(Global.Ads.DebugButtons.activeSelf);
        Tap("Ads Debug Counter");
        Assert.True(Global.Ads.DebugButtons.activeSelf);
        Assert.Contains("Test/ShowingAdsDebugButtons//0", Hits);

        Tap("ShowRewardVideo");
        Assert.Equal(1, HZIncentivizedAd.ShowCount);
        Tap("HideBanner");
        Assert.False(HZBannerAd.IsVisible);
        Tap("ShowBanner");
        Assert.True(HZBannerAd.IsVisible);
        Tap("ToggleFPS");
        Assert.NotNull(Global.Ads.GetComponent<Fps>());
        Tap("ToggleFPS");
        Wait(0.1f);
        Assert.Null(Global.Ads.GetComponent<Fps>());
    }

    // An event button calls the interface method named by its FunctionName through the managers.
    [Fact]
    public void EventButton_ClickInvokesNamedMethod()
    {
        Launch();
        Vector3 ball = Board.Balls[2].transform.position;

        GameObject button = EventButton<GameLoopEventsBehaviour>("OnGame_Start");
        Assert.Equal("OnGame_Start", button.GetComponentInChildren<Text>().text);
        Tap("OnGame_Start");
        Wait(0.5f);

        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.NotEqual(ball, Board.Balls[2].transform.position);
    }

    // Raw downs and ups become a click; keyboard calls reach the listeners.
    [Fact]
    public void Gestures_DownUpMakeClick_KeysReachListeners()
    {
        Launch();
        Recorder recorder = Recorder.Attach();
        GameObject target = Object("Input Button");

        Global.Input.OnMouse_Down(target);
        Wait(0.1f);
        Global.Input.OnMouse_Up(target);
        Assert.DoesNotContain("Click Input Button", recorder.Log);
        Wait(0.3f);
        Assert.Equal(new[] { "Down Input Button", "Up Input Button", "Click Input Button" }, recorder.Log.Where(e => e != "Hold"));

        recorder.Log.Clear();
        Global.Input.OnKeyboard_KeyDown(KeyCode.Space);
        Global.Input.OnKeyboard_KeyHold(KeyCode.Space);
        Global.Input.OnKeyboard_KeyUp(KeyCode.Space);
        Assert.Equal(new[] { "KeyDown Space", "KeyHold Space", "KeyUp Space" }, recorder.Log);
    }

    // LogEvent and LogEventCritical reach the analytics stand-in.
    [Fact]
    public void Analytics_EventsReachTracker()
    {
        Launch();
        Global.Analytics.LogEvent("Level", "Start", "1");
        Global.Analytics.LogEventCritical("Crash", "Boom");
        Assert.Equal(new[] { "Level/Start/1/0", "Critical/Crash/Boom/0" }, Hits.Skip(Hits.Count - 2));
    }

    // Offline, the request for the web text fails: the error is logged and the callback is not called.
    [Fact]
    public void WebText_NetworkErrorIsLogged_CallbackNotCalled()
    {
        Launch();
        string text = null;
        using LogCapture log = new LogCapture();

        Managers.Instance.WWWHelper.GetFacebookVersion(i_Text => text = i_Text);
        var request = (UnityEngine.Networking.UnityWebRequest)typeof(WWWHelper).GetField("m_WWW", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Managers.Instance.WWWHelper);
        Assert.True(WaitUntil(() => request.error != null && log.ToString().Contains("[Error] " + request.error), 30));
        Wait(0.1f);

        Assert.True(request.isNetworkError);
        Assert.Null(text);
    }

    // The IronSource wrapper's requests reach the SDK stand-in; shows happen only when an ad is ready.
    [Fact]
    public void IronSource_RequestsReachSdk_ShowOnlyWhenReady()
    {
        IronSourceMediation mediation = new IronSourceMediation();
        mediation.ShowInterstitial();
        mediation.ShowRewardVideo();
        Assert.Equal((0, 0), (IronSource.Agent.InterstitialShowCount, IronSource.Agent.RewardedVideoShowCount));

        mediation.RequestInterstitial();
        mediation.ShowInterstitial();
        mediation.ShowInterstitial();
        Assert.Equal(1, IronSource.Agent.InterstitialShowCount);

        mediation.RequestBanner();
        Assert.True(IronSource.Agent.BannerVisible);
        mediation.HideBanner();
        Assert.False(IronSource.Agent.BannerVisible);
        mediation.ShowBanner();
        Assert.True(IronSource.Agent.BannerVisible);
    }

    // The pool dictionaries keep their entries through serialize / deserialize (stale entries dropped).
    [Fact]
    public void SerializedDictionary_RoundTrip()
    {
        Transform pool = new GameObject("Pool").transform;
        DictionaryPoolTypeListTransform saved = new DictionaryPoolTypeListTransform { [ePoolType.None] = pool };
        DictionaryPoolTypeListTransform loaded = new DictionaryPoolTypeListTransform { [(ePoolType)7] = null };

        ((ISerializationCallbackReceiver)saved).OnBeforeSerialize();
        // Unity's serializer carries the serialized list over between the two callbacks.
        FieldInfo entries = typeof(DictionaryPoolTypeListTransform).BaseType.GetField("serializedKeyValues", BindingFlags.Instance | BindingFlags.NonPublic);
        entries.SetValue(loaded, entries.GetValue(saved));
        ((ISerializationCallbackReceiver)loaded).OnAfterDeserialize();

        Assert.Equal(new[] { ePoolType.None }, loaded.Keys);
        Assert.Same(pool, loaded[ePoolType.None]);
    }

    // After each set exactly one typed value is flagged, the others cleared.
    [Fact]
    public void Kv_OneTypedValueAfterEachSet()
    {
        kv value = new kv { key = "score" };
        value.SetValueString("ten");
        value.SetValueLong(10);
        Assert.Equal((false, true, false, "", 10L, 0d), (value.IsString, value.IsLong, value.IsDouble, value.valueString, value.valueLong, value.valueDouble));
        value.SetValueDouble(2.5);
        Assert.Equal((false, false, true, "", 0L, 2.5), (value.IsString, value.IsLong, value.IsDouble, value.valueString, value.valueLong, value.valueDouble));
        value.SetValueString("x");
        Assert.Equal((true, false, false, "x", 0L, 0d), (value.IsString, value.IsLong, value.IsDouble, value.valueString, value.valueLong, value.valueDouble));
    }
}
