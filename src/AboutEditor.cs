/*
 * Holds the about-screen settings for an Odin inspector: a website link and sprite, the two store
 * ids passed to Utils.OpenUrlStore, and a StoreData object loaded from Resources whose
 * PelteNixList it exposes.
 */
using UnityEngine;

using Sirenix.OdinInspector;
using LorvaTor;
using Sirenix.Serialization;
using Sirenix.Utilities;

[System.Serializable]
public class AboutEditor
{
     [TitleAttribute("About Info")]
	public string WebsiteLink = "http://peltenix.com/";
    public Sprite WebsiteSprite;
    public string GooglePlayId = string.Empty;
    public string AppStoreId = string.Empty;

    [OdinSerialize]
    [ShowInInspector]
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public StoreData StoreData
    {
        get
        {
            // Reloaded on each access; needs a resource named StoreData, else this is null and
            // PelteNixList below throws.
            return Resources.Load<StoreData>("StoreData");
        }
        set
        {
            Resources.FindObjectsOfTypeAll<StoreData>()[0] = value;
        }
    }

    public System.Collections.Generic.List<LorvaTor.PelteNixInfo> PelteNixList
    {
        get
        {
            // Goes through the StoreData property, so the list belongs to whatever object that
            // load returns.
            return StoreData.PelteNixList;
        }
    }

    public void OpenAppStoreURL()
    {
        // The Google Play id goes first and the App Store id second; both default to empty.
        Utils.OpenUrlStore(GooglePlayId, AppStoreId);
    }
}
