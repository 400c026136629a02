/*
 * Defines the single GameSettings config asset that GlobalConfig keeps under the Resources folder
 * named in the attribute. Each editor section is an Odin-serialized plain object created with new,
 * so the inspector starts with an instance rather than null, and the reference picker is hidden.
 * Other code reads it through GlobalConfig<GameSettings>.Instance, as HeyZapMediation does for the
 * publisher id.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using UnityEngine;
using LorvaTor;

[GlobalConfig("Assets/Project Specific Folders/Resources", UseAsset = true)]
[CreateAssetMenu(fileName = "GameSettings")]
public class GameSettings : GlobalConfig<GameSettings>
{
	/// <summary>
	/// SceneSelection and General both use the General tab; with HideLabel they render inline, one
	/// after the other, in declaration order.
	/// </summary>
	[OdinSerialize]
	[TabGroup("General")]
	[HideLabel]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public SceneSelectionEditor SceneSelection = new SceneSelectionEditor();

	[OdinSerialize]
	[HideLabel]
	[TabGroup("General")]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public GeneralEditor General = new GeneralEditor();

	[OdinSerialize]
	[TabGroup("Screenshots")]
	[HideLabel]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public ScreenshotsEditor Screenshots = new ScreenshotsEditor();

	[OdinSerialize]
	[HideLabel]
	[TabGroup("Ads Mediation")]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public AdsMediationEditor AdsMediation = new AdsMediationEditor();

	[OdinSerialize]
	[TabGroup("Remote Settings")]
	[HideLabel]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public RemoteSettingsEditor RemoteSettings = new RemoteSettingsEditor();

	[OdinSerialize]
	[HideLabel]
	[TabGroup("Analytics")]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public AnalyticsEditor Analytics = new AnalyticsEditor();

	[OdinSerialize]
	[HideLabel]
	[TabGroup("About")]
	[HideReferenceObjectPicker]
	[ShowInInspector]
	public AboutEditor About = new AboutEditor();
}
