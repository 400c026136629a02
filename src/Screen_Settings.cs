/*
 * Settings screen with three image toggles for music, SFX and vibration, drawn from the stored
 * flags. Each click handler only flips one flag in storage. SetStates redraws all three toggles on
 * Init, on every open and on each storage change notice.
 */
using LorvaTor;
using UnityEngine;

public class Screen_Settings : LorvaTor.MenuScreenBase, LorvaTor.IStorageEvents
{
    [NotNull]
    public ImageToggle MusicButtonToggle;

    [NotNull]
    public ImageToggle SFXButtonToggle;

    [NotNull]
    public ImageToggle VibrationButtonToggle;

    protected override void SetRefs()
    {
        base.SetRefs();
        MusicButtonToggle = transform.FindDeepChild("Music Button Toggle").GetComponent<ImageToggle>();
        SFXButtonToggle = transform.FindDeepChild("SFX Button Toggle").GetComponent<ImageToggle>();
        VibrationButtonToggle = transform.FindDeepChild("Vibration Button Toggle").GetComponent<ImageToggle>();
    }

    protected override void Init()
    {
        base.Init();
        SetStates();
    }

    /// <summary>
    /// A closed screen misses the change notices, so it shows the saved flags on each open.
    /// </summary>
    public override void Open()
    {
        base.Open();
        SetStates();
    }

    /// <summary>
    /// The toggle is not redrawn here; SetStates does that.
    /// </summary>
    public void OnMusicButtonClick()
    {
        StorageManager.StorageData.IsMusicMuted = !StorageManager.StorageData.IsMusicMuted;
    }

    public void OnSFXButtonClick()
    {
        StorageManager.StorageData.IsSFXMuted = !StorageManager.StorageData.IsSFXMuted;
    }

    public void VibrationButtonClick()
    {
        StorageManager.StorageData.IsVibrationOn = !StorageManager.StorageData.IsVibrationOn;
    }

    /// <summary>
    /// Music and SFX store a muted flag, so their toggles take its inverse; vibration stores an on
    /// flag and is shown as it is.
    /// </summary>
    private void SetStates()
    {
        MusicButtonToggle.Set(!StorageManager.StorageData.IsMusicMuted);
        SFXButtonToggle.Set(!StorageManager.StorageData.IsSFXMuted);
        VibrationButtonToggle.Set(StorageManager.StorageData.IsVibrationOn);
    }

#region Storage Events
    public void OnStorage_DataSaved()
    {
    }

    public void OnStorage_DataLoaded(StorageData i_StorageData)
    {
    }

    public void OnStorage_DataValueChanged(StorageData i_StorageData)
    {
        UnityEngine.Debug.Log("OnStorage_DataValueChanged");
        SetStates();
    }
    #endregion
}
