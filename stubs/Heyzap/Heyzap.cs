// Stand-in for the Heyzap ads SDK (Heyzap): ads that fetch in two seconds once started, show at once and report to listeners.
using UnityEngine;

namespace Heyzap
{
    /// <summary>An ad's state change (e.g. "available", "show", "hide") and its tag.</summary>
    public delegate void AdDisplayListener(string state, string tag);

    /// <summary>A mediated network's event (e.g. "show").</summary>
    public delegate void NetworkCallbackListener(string network, string callback);

    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        /// <summary>The network every ad comes from.</summary>
        public const string Network = "stand-in";

        public static bool IsStarted { get; private set; }
        public static string PublisherId { get; private set; }
        public static bool GdprConsent { get; private set; }
        internal static NetworkCallbackListener NetworkListener;

        static HeyzapAds()
        {
            EngineHost.Resetting += () =>
            {
                IsStarted = false;
                PublisherId = null;
                GdprConsent = false;
                NetworkListener = null;
            };
        }

        /// <summary>
        /// The options flags are ignored here, unlike in the real SDK, which reads them at
        /// start-up.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            PublisherId = publisherId;
            IsStarted = true;
        }

        public static void SetGdprConsent(bool isGranted)
        {
            GdprConsent = isGranted;
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
        {
            NetworkListener = listener;
        }

        public static void ShowMediationTestSuite()
        {
            // This stub only logs. The real call opens Heyzap's mediation test suite screen.
            Debug.Log("Heyzap: mediation test suite");
        }
    }

    /// <summary>One full-screen ad type: a fetch counts down two seconds of unscaled time, then the ad is available.</summary>
    internal class AdSlot
    {
        private static HeyzapDriver s_Driver;
        private readonly bool m_IsIncentivized;
        internal AdDisplayListener Listener;
        internal bool IsAvailable;
        internal int ShowCount;
        private float m_FetchLeft = -1;

        internal AdSlot(bool i_IsIncentivized)
        {
            m_IsIncentivized = i_IsIncentivized;
            EngineHost.Resetting += () =>
            {
                s_Driver = null;
                Listener = null;
                IsAvailable = false;
                ShowCount = 0;
                m_FetchLeft = -1;
            };
        }

        internal void Fetch()
        {
            if (!HeyzapAds.IsStarted)
            {
                return;
            }
            if (s_Driver == null)
            {
                GameObject host = new GameObject("[Heyzap]");
                Object.DontDestroyOnLoad(host);
                s_Driver = host.AddComponent<HeyzapDriver>();
            }
            // Every fetch here succeeds after a fixed two seconds of unscaled time. A real Heyzap
            // fetch goes over the network, takes varying time and can fail.
            m_FetchLeft = 2;
        }

        internal void Tick(float i_Dt)
        {
            if (m_FetchLeft < 0)
            {
                return;
            }
            m_FetchLeft -= i_Dt;
            if (m_FetchLeft <= 0)
            {
                m_FetchLeft = -1;
                IsAvailable = true;
                Listener?.Invoke("available", "default");
            }
        }

        /// <summary>Shows an available ad: uses it up, reports it, then fetches the next one.</summary>
        internal void Show()
        {
            if (!HeyzapAds.IsStarted || !IsAvailable)
            {
                return;
            }
            IsAvailable = false;
            ShowCount++;
            HeyzapAds.NetworkListener?.Invoke(HeyzapAds.Network, "show");
            Listener?.Invoke("show", "default");
            if (m_IsIncentivized)
            {
                Listener?.Invoke("incentivized_result_complete", "default");
            }
            Listener?.Invoke("hide", "default");
            Fetch();
        }
    }

    /// <summary>Counts down the pending fetches each frame; lives on the hidden [Heyzap] object.</summary>
    public class HeyzapDriver : MonoBehaviour
    {
        private void Update()
        {
            HZInterstitialAd.Slot.Tick(Time.unscaledDeltaTime);
            HZIncentivizedAd.Slot.Tick(Time.unscaledDeltaTime);
        }
    }

    public static class HZInterstitialAd
    {
        internal static readonly AdSlot Slot = new AdSlot(false);

        public static int ShowCount => Slot.ShowCount;

        public static void Fetch() => Slot.Fetch();

        public static bool IsAvailable() => Slot.IsAvailable;

        public static void Show() => Slot.Show();

        public static void SetDisplayListener(AdDisplayListener listener) => Slot.Listener = listener;
    }

    /// <summary>Reward videos: a show also reports "incentivized_result_complete".</summary>
    public static class HZIncentivizedAd
    {
        internal static readonly AdSlot Slot = new AdSlot(true);

        public static int ShowCount => Slot.ShowCount;

        public static void Fetch() => Slot.Fetch();

        public static bool IsAvailable() => Slot.IsAvailable;

        public static void Show() => Slot.Show();

        public static void SetDisplayListener(AdDisplayListener listener) => Slot.Listener = listener;
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        private static AdDisplayListener s_Listener;

        public static bool IsVisible { get; private set; }
        public static string Position { get; private set; }
        public static int ShowCount { get; private set; }

        static HZBannerAd()
        {
            EngineHost.Resetting += () =>
            {
                s_Listener = null;
                IsVisible = false;
                Position = null;
                ShowCount = 0;
            };
        }

        /// <summary>Shows the banner at once and reports "loaded".</summary>
        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            if (!HeyzapAds.IsStarted)
            {
                return;
            }
            // The banner appears at once and always reports loaded here. The real SDK loads it
            // over the network and can report a failure instead.
            IsVisible = true;
            Position = showOptions.Position;
            ShowCount++;
            s_Listener?.Invoke("loaded", "default");
        }

        public static void Hide()
        {
            IsVisible = false;
            s_Listener?.Invoke("hide", "default");
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            s_Listener = listener;
        }
    }
}
