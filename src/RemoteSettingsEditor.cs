/*
 * Embeds the scene's RemoteSettingsManager inspector inline in this editor; the property searches
 * for the component on each access and returns null when none is loaded.
 */
using UnityEngine;

using Sirenix.OdinInspector;
using LorvaTor;
using Sirenix.Serialization;
using Sirenix.Utilities;


[System.Serializable]
public class RemoteSettingsEditor
{
	[Title("RemoteSettings")]
	[PropertyOrder(2)]
	[ShowInInspector]

	[InlineEditor(InlineEditorModes.GUIOnly)]
	[HideReferenceObjectPicker]
	[HideLabel]
	public RemoteSettingsManager RemoteSettingsManager 
	{
		get
		{
			return UnityEngine.Object.FindObjectOfType<RemoteSettingsManager>();
		}
		set
		{
			UnityEngine.Object.FindObjectOfType<RemoteSettingsManager>();
		}
	}
}
