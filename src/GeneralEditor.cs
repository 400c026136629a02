/*
 * Holds the project's general build settings as serializable fields for an Odin inspector. Most
 * fields call Save when edited, FacebookAppId calls SetFacebookAppId and SignAPK calls SetSignAPK.
 * The bundle identifier field carries an inline button that writes the identifier into the Android
 * manifest.
 */
using Sirenix.OdinInspector;
using System.IO;
using FirebaseWrapper;
using LorvaTor;
using UnityEngine;

[System.Serializable]
public class GeneralEditor
{
    [Title("General")] public bool IsDebugEnabled;
    public bool IsMediatorSDKEnabled = true;

    public bool UpdateSplash = true;

    [OnValueChanged("Save")] public Sprite Icon;

    [OnValueChanged("Save")]
    public Sprite SplashImage;

    /// <summary>
    /// The inline button runs UpdatePackageInManifest with the current BundleIdentifier; editing
    /// the text alone only triggers Save.
    /// </summary>
    [InlineButton("UpdatePackageInManifest", "Update Manifest")]
    [OnValueChanged("Save")]
    public string BundleIdentifier;

    [OnValueChanged("Save")]
    public string GameName;

    [OnValueChanged("Save")]
    public string BuildVersion;

    [OnValueChanged("Save")]
    public int BuildNumber;

    [OnValueChanged("SetFacebookAppId")]
    public string FacebookAppId;

    [Multiline]
    public string FacebookAppIdNotes;

    [OnValueChanged("Save")]
    public string SignIOSTeamID = "YOUR_IOS_TEAM_ID";

    /// <summary>
    /// The info box is tied to SignAPK, so the key store reminder shows while signing is switched
    /// on.
    /// </summary>
    [OnValueChanged("SetSignAPK")]
    [InfoBox("Make sure to select a key store", "SignAPK")]
    public bool SignAPK;

    [Title("Build Save Path")]
    [InlineButton("BrowseSavePath", "Browse")]
    public string BuildSavePath="D:/Dropbox/Games";

    [HideInInspector]
    public bool IsFacebookAppIdSave;

    public void BrowseSavePath()
    {
    }

    public void SetSignAPK()
    {
        
    }

    public void UpdatePackageInManifest()
    {
        // The manifest is updated first, and SetFacebookAppId runs after it.
        Utils.UpdateAndroidManifestPackageName(BundleIdentifier);
        SetFacebookAppId();
    }

    private void SetFacebookAppId()
    {
    }

    private void Save()
    {
    }
}
