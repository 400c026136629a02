/*
 * Holds the ad-mediation settings edited in the Odin inspector: network IDs, the AppLovin SDK key
 * and the AdMob app id. The AppLovin and AdMob values can be written to or read back from the
 * Android manifest through inline buttons that call the Utils manifest helpers with a fixed
 * attribute selector. MaxContinueAmount is not stored here but read live from remote config
 * through the Managers singleton. The two SDK version lists are loaded from Resources on every
 * access.
 */
using Sirenix.OdinInspector;
using System;
using Sirenix.Serialization;
using LorvaTor;
using Utils = LorvaTor.Utils;
using UnityEngine;

[Serializable]
public class AdsMediationEditor
{
	[LabelText("UnityId Android")]
	[PropertyOrder(1)]
	public string UnityIDAndroid;

	[LabelText("UnityId iOS")]
	[PropertyOrder(1)]
	public string UnityIDIOS;

	[PropertyOrder(1)]
	public string HeyZapID = "YOUR_HEYZAP_PUBLISHER_ID";

	/// <summary>
	/// Evaluated on each inspector draw, so it depends on Managers.Instance being findable; that
	/// lookup returns null while the application is quitting in play mode.
	/// </summary>
	[PropertyOrder(1)] [ShowInInspector] [Title("AdsMediation")] public int MaxContinueAmount => Managers.Instance.Global.RemoteSettings.FirebaseRemoteConfig.MaxContinueAmount;
	/// <summary>
	/// Odin resolves InlineButton targets by method name string, so renaming the Set or Fetch
	/// methods below silently breaks these buttons.
	/// </summary>
	[PropertyOrder(1)]
	[LabelText("AppLovin SDK Key")]
	[InlineButton("SetAppLovinSDKKeyOnManifest", "Set")]
	[InlineButton("FetchAppLovinSDKKeyFromManifest", "Fetch")]
	public string AppLovinSDKKey;

	/// <summary>
	/// VisibleIf looks up m_IsAdMobAppIdEmpty by name, and the error box appears only when the
	/// field equals string.Empty.
	/// </summary>
	[InfoBox("Must be filled!", InfoMessageType = InfoMessageType.Error, VisibleIf = "m_IsAdMobAppIdEmpty")]
	[LabelText("AdMob AppId")]
	[InlineButton("SetAdMobAppIdOnManifest", "Set")]
	[InlineButton("FetchAdMobAppIdOnManifest", "Fetch")]
	[PropertyOrder(1)]
	public string AdMobAppId;

	[Title("SDK")]
	[PropertyOrder(1)]
	[SerializeField, OdinSerialize, ShowInInspector, InlineEditor(ObjectFieldMode = InlineEditorObjectFieldModes.CompletelyHidden)]
	public SDKVersions SDKVersionsList
	{
		get
		{
			// Each read reloads the "SDKVersions" Resources asset and overwrites the backing
			// field, so a value given to the setter is replaced on the next get, and the result is
			// null when no such asset exists.
			_SDKVersionsList = Resources.Load<SDKVersions>("SDKVersions");
			return _SDKVersionsList;
		}
		set { _SDKVersionsList = value; }
	}
	private SDKVersions _SDKVersionsList;

	[Title("Local")]
	[PropertyOrder(1)] [SerializeField, ShowInInspector, OdinSerialize, InlineEditor(ObjectFieldMode = InlineEditorObjectFieldModes.CompletelyHidden), ReadOnly]
	public SDKVersions SDKVersionsListLocal
	{
		get
		{
			// Same reload-on-read behaviour as SDKVersionsList, using the "SDKVersionsLocal"
			// asset.
			_SDKVersionsListLocal = Resources.Load<SDKVersions>("SDKVersionsLocal");
			return _SDKVersionsListLocal;
		}
		set { _SDKVersionsListLocal = value; }
	}
	private SDKVersions _SDKVersionsListLocal;

	[PropertyOrder(0)]
	[Button]
	public void SaveSDKVersions()
	{
	}

	public void FetchAppLovinSDKKeyFromManifest()
	{
		// Replaces the field with the android:value attribute of the manifest element selected by
		// the applovin.sdk.key name.
		AppLovinSDKKey = Utils.FetchAndroidManifestData("android:name='applovin.sdk.key'", "android:value");
	}

	public void SetAppLovinSDKKeyOnManifest()
	{
		// Uses the same selector and attribute as the fetch above, so both buttons act on one
		// manifest entry.
		Utils.SaveAndroidManifestData(AppLovinSDKKey, "android:name='applovin.sdk.key'", "android:value");
	}

	public void FetchAdMobAppIdOnManifest()
	{
		AdMobAppId = Utils.FetchAndroidManifestData("android:name='com.google.android.gms.ads.APPLICATION_ID'", "android:value");
	}

	public void SetAdMobAppIdOnManifest()
	{
		Utils.SaveAndroidManifestData(AdMobAppId, "android:name='com.google.android.gms.ads.APPLICATION_ID'", "android:value");
	}

	/// <summary>
	/// A null AdMobAppId does not count as empty, so the error box stays hidden in that case.
	/// </summary>
	private bool m_IsAdMobAppIdEmpty => AdMobAppId == string.Empty;
}
