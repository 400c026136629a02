/*
 * Wraps the HeyZap SDK for interstitials, rewarded videos and a bottom banner. Init records GDPR
 * consent and a network listener, and outside the editor starts the SDK with the publisher id from
 * GameSettings, fetches ads and installs display listeners. Only Init(ref ...) sets m_IsInit,
 * which the availability and show methods require. The SDK reports progress as state strings to
 * the private callbacks, which log analytics tagged with the last network seen. ShowRewardVideo
 * stores the caller's callbacks, and rewardCallback later invokes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

public class HeyZapMediation
{
	/// <summary>
	/// Raised from interstitialCallback on the "available" state; InvokeSafe lets it stay unset.
	/// </summary>
	public System.Action OnInterstitialAvailable;
	/// <summary>
	/// Read only inside Init, so a change takes effect only when Init runs again.
	/// </summary>
	public bool GDPRConsent = true;

	private Action<string> m_RewardVideoCallback;
	private Action m_RewardVideoEnd;
	/// <summary>
	/// Holds the caller's own dictionary, so handlers the caller adds to it after Init are also
	/// notified.
	/// </summary>
	private Dictionary<string, Action<bool>> m_OnBannerStateChange;
	private AudioSource[] m_AudioSourcesToMute;

	/// <summary>
	/// Last network passed to networkCallbackListener; it stays "None" until the SDK reports one
	/// and labels every later log and analytics event.
	/// </summary>
	private string m_Network = "None";
	private bool m_IsBannerVisible;
	private bool m_IsInit;

	[ShowInInspector] public string PublisherId => GlobalConfig<GameSettings>.Instance.AdsMediation.HeyZapID;

	public bool IsBannerVisible
	{
		get { return m_IsBannerVisible; }
		set
		{
			// Notifies only on an actual change, so repeated banner-loaded callbacks raise
			// handlers once.
			if (m_IsBannerVisible != value)
			{
				m_IsBannerVisible = value;
				invokeBannerStateChange(value);
			}
		}
	}

	private void invokeBannerStateChange(bool i_IsShown)
	{
		if (m_OnBannerStateChange != null && m_OnBannerStateChange.Values != null)
		{
			// Values are copied into a list before invoking, so a handler that edits the
			// dictionary does not disturb this enumeration.
			m_OnBannerStateChange.Values.ToList().ForEachIfNotNull(item => { item.InvokeSafe(i_IsShown); });
		}
	}

	/// <summary>
	/// Sets m_IsInit after calling Init(), even in the editor, so the availability and show checks
	/// pass only after this overload runs.
	/// </summary>
	public void Init(ref Dictionary<string, Action<bool>> i_OnBannerStateChange)
	{
		m_OnBannerStateChange = i_OnBannerStateChange;

		Init();

		m_IsInit = true;
	}

	public void Init()
	{
		HeyzapAds.SetGdprConsent(GDPRConsent);
		HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);

		// In the editor the SDK is never started or fetched; the availability methods return true
		// there instead.
		if (!Application.isEditor)
		{
			HeyzapAds.Start(PublisherId, HeyzapAds.FLAG_NO_OPTIONS);

			HZIncentivizedAd.Fetch();
			HZInterstitialAd.Fetch();

			HZInterstitialAd.SetDisplayListener(interstitialCallback);
			HZIncentivizedAd.SetDisplayListener(rewardCallback);
			HZBannerAd.SetDisplayListener(bannerCallback);
		}
	}

	public bool IsInterstitialAvailable()
	{
		if (Application.isEditor)
		{
			return true;
		}
		// m_IsInit is checked first, so the SDK is not queried before initialization.
		return m_IsInit && HZInterstitialAd.IsAvailable();
	}

	public bool IsRewardVideoAvailable()
	{
		if (Application.isEditor)
		{
			return true;
		}
		return m_IsInit && HZIncentivizedAd.IsAvailable();
	}

	public void ShowBanner()
	{
		if (!Application.isEditor && m_IsInit)
		{
			// IsBannerVisible is not set here; it turns true only when bannerCallback receives a
			// loaded state.
			HZBannerShowOptions Options = new HZBannerShowOptions() { Position = HZBannerShowOptions.POSITION_BOTTOM };
			HZBannerAd.ShowWithOptions(Options);
		}
	}

	public void HideBanner()
	{
		if (m_IsInit)
		{
			HZBannerAd.Hide();
			// Clearing visibility here notifies the banner handlers if the banner had been marked
			// visible.
			IsBannerVisible = false;
		}
	}

	public void ShowInterstitial()
	{
		if (!Application.isEditor)
		{
			if (m_IsInit && HZInterstitialAd.IsAvailable())
			{
				HZInterstitialAd.Show();
			}
			else
			{
				Debug.LogError("HeyZapMediation-ShowInterstitial: Interstitial is not available");
				// The no-fill event carries m_Network, which may still name the network of an
				// earlier ad.
				Managers.Instance.Global.Analytics.LogEvent("Ads_NoFill", "HeyZap Interstitial NoFill", m_Network);
			}
		}
		else
		{
			Debug.LogError("HeyZapMediation-ShowInterstitial Editor...");
		}
	}

	public void ShowRewardVideo(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
	{
		// In the editor nothing runs, so no success, start or end callback fires even though
		// IsRewardVideoAvailable returns true there.
		if (!Application.isEditor)
		{
			if (m_IsInit && HZIncentivizedAd.IsAvailable())
			{
				// Callbacks are stored before Show so rewardCallback can reach them; the start
				// callback runs synchronously before the ad is shown.
				m_RewardVideoCallback = i_RewardVideoSuccess;
				m_RewardVideoEnd = i_RewardVideoEnd;
				i_RewardVideoStart.InvokeSafe();
				HZIncentivizedAd.Show();
			}
			else
			{
				Debug.LogError("HeyZapMediation-ShowRewardVideo: RewardVideo is not available");
				Managers.Instance.Global.Analytics.LogEvent("Ads_NoFill", "HeyZap RewardVideo NoFill", m_Network);
				// A new fetch is started so a later call may find a video; no start or end
				// callback runs in this branch.
				HZIncentivizedAd.Fetch();
			}
		}
	}

	private void networkCallbackListener(string i_Network, string i_Callback)
	{
		// The network is recorded for every callback type, not only "show".
		m_Network = i_Network;
		if (i_Callback.Equals("show"))
		{
			Debug.LogFormat("Ad: Shown Ad from network: {0}", i_Network);
			Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap_NetworkFill", m_Network);
		}
	}

	void bannerCallback(string i_AdState, string i_AdTag)
	{
		Debug.LogErrorFormat("AdsMediation: Banner, State: {0}, Tag: {1}, Network: {2}", i_AdState, i_AdTag, m_Network);

		// Both "banner-loaded" and "loaded" count as a shown banner.
		if (i_AdState.Equals("banner-loaded") || i_AdState.Equals("loaded"))
		{
			Debug.LogFormat("Ad: Shown Banner from network: {0}", m_Network);
			IsBannerVisible = true;
		}

		if (i_AdState.Equals("banner-fetch_failed") || i_AdState.Equals("error"))
		{
			Debug.LogFormat("Ad: Failed to show Banner from network: {0}", m_Network);
			Managers.Instance.Global.Analytics.LogEvent("Ads_NoFill", "HeyZap Banner NoFill", m_Network);
		}
	}

	void interstitialCallback(string i_AdState, string i_AdTag)
	{
		Debug.LogErrorFormat("AdsMediation: Interstitial, State: {0}, Tag: {1}, Network: {2}", i_AdState, i_AdTag, m_Network);

		if (i_AdState.Equals("available"))
		{
			Debug.LogFormat("Ad: Interstitial is available from network: {0}", m_Network);
			OnInterstitialAvailable.InvokeSafe();
		}

		if (i_AdState.Equals("show"))
		{
			Debug.LogFormat("Ad: Shown Interstitial from network: {0}", m_Network);
			Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap_Interstitial", m_Network);
			Singleton<LifeCycleManager>.Instance.OnAds_InterstitialShown(m_Network, true);
		}

		if (i_AdState.Equals("failed"))
		{
			Debug.LogFormat("Ad: Failed to show Interstitial from network: {0}", m_Network);
			Singleton<LifeCycleManager>.Instance.OnAds_InterstitialShown(m_Network, false);
		}

		if (i_AdState.Equals("fetch_failed"))
		{
			Debug.LogFormat("Ad: Failed to fetch Interstitial from network: {0}", m_Network);
			Managers.Instance.Global.Analytics.LogEvent("Ads_NoFill", "HeyZap Interstitial Fetch Failed", m_Network);
		}

		if (i_AdState.Equals("audio_starting"))
		{
			// Only sources that are playing and unmuted are collected, so "audio_finished" unmutes
			// exactly these and leaves sources muted elsewhere unchanged.
			m_AudioSourcesToMute = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(audioSource => audioSource.isPlaying && audioSource.mute == false).ToArray();
			foreach (var audioSource in m_AudioSourcesToMute)
			{
				audioSource.mute = true;
			}
		}

		if (i_AdState.Equals("audio_finished"))
		{
			foreach (var audioSource in m_AudioSourcesToMute)
			{
				audioSource.mute = false;
			}
		}
	}

	void rewardCallback(string i_AdState, string i_AdTag)
	{
		if (i_AdState.Equals("incentivized_result_complete"))
		{
			Debug.LogFormat("Ad: Finished Showing RewardVideo from network: {0}", m_Network);
			// Incremented before logging, so a count of 4 becomes 5 and the event reports
			// "TotalVideosWatched: 5".
			++Managers.Instance.Global.Storage.StorageData.TotalVideosWatched;
			Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap_RewardVideo", string.Format("TotalVideosWatched: {0} Network: {1}", Managers.Instance.Global.Storage.StorageData.TotalVideosWatched, m_Network));
			Singleton<LifeCycleManager>.Instance.OnAds_RewardVideoShown(string.Format("HeyZap_{0}", m_Network), true);
			m_RewardVideoCallback.InvokeSafe(m_Network);
			// The success callback is cleared so it fires once per show; the end callback stays
			// stored and also runs on the incomplete result.
			m_RewardVideoCallback = null;
			m_RewardVideoEnd.InvokeSafe();
		}

		if (i_AdState.Equals("incentivized_result_incomplete"))
		{
			// An incomplete video gives no reward callback and leaves the watched counter
			// unchanged.
			Debug.LogFormat("Ad: User didn't complete RewardVideo from network: {0}", m_Network);
			Managers.Instance.Global.Analytics.LogEvent("Ads", "HeyZap_RewardVideo_Incomplete", string.Format("TotalVideosWatched: {0} Network: {1}", Managers.Instance.Global.Storage.StorageData.TotalVideosWatched, m_Network));
			Singleton<LifeCycleManager>.Instance.OnAds_RewardVideoShown(string.Format("HeyZap_{0}", m_Network), false);
			m_RewardVideoEnd.InvokeSafe();
		}
	}

	public void ShowTestSuite()
	{
		HeyzapAds.ShowMediationTestSuite();
	}
}
