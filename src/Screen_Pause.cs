/*
 * Pause menu: closing it unpauses the game, restart reloads the main scene, and the sound button
 * flips both the music and SFX mute flags in storage. The sound icon follows the music flag and is
 * refreshed on every storage change notice and on each open. Each open also puts two different
 * entries of PelteNixList, picked at random, on the two store buttons.
 */
using LorvaTor;
using System;
using Sirenix.Utilities;
using UnityEngine.UI;
using UnityEngine;

public class Screen_Pause : MenuScreenBase, IStorageEvents
{
    [NotNull]
    public ExtendedButton RestartButton;

    [Header("Sound")]
    [NotNull]
    public ExtendedButton SoundButton;

    [NotNull]
    public ImageToggle SoundImageToggle;

    [Header("Store")]
    [NotNull]
    public ExtendedButton StarButton;

    [NotNull]
    public Image StoreImage;

    [NotNull]
    public ExtendedButton StoreButton;

    [NotNull]
    public Image StoreImage2;

    [NotNull]
    public ExtendedButton StoreButton2;

    /// <summary>
    /// The sound button and each store button carry two components on the same child, so each of
    /// those names is looked up twice.
    /// </summary>
    protected override void SetRefs()
    {
        base.SetRefs();
        RestartButton = transform.FindDeepChild("Restart Button").GetComponent<ExtendedButton>();
        SoundButton = transform.FindDeepChild("Sound Button").GetComponent<ExtendedButton>();
        SoundImageToggle = transform.FindDeepChild("Sound Button").GetComponent<ImageToggle>();
        StarButton = transform.FindDeepChild("Star Button").GetComponent<ExtendedButton>();
        StoreImage = transform.FindDeepChild("Store Button").GetComponent<Image>();
        StoreButton = transform.FindDeepChild("Store Button").GetComponent<ExtendedButton>();
        StoreImage2 = transform.FindDeepChild("Store Button 2").GetComponent<Image>();
        StoreButton2 = transform.FindDeepChild("Store Button 2").GetComponent<ExtendedButton>();
    }

    protected override void Init()
    {
        base.Init();
        SetImageToggleState();
        SetButtons();
    }

    public override void Open()
    {
        base.Open();
        shuffleStoreButtons();
        // A closed screen misses the change notices, so the icon is set from the saved flag.
        SetImageToggleState();
    }

    protected override void OnScreenCloseEnd()
    {
        base.OnScreenCloseEnd();
        GameManager.OnGame_UnPause();
    }

    private void SetImageToggleState()
    {
        SoundImageToggle.Set(!StorageManager.StorageData.IsMusicMuted);
    }

    /// <summary>
    /// These listeners are added without clearing first, unlike the store buttons, which are
    /// rewired on each open.
    /// </summary>
    private void SetButtons()
    {
        RestartButton.onClick.AddListener(GameSceneManager.ReloadMainScene);
        SoundButton.onClick.AddListener(OnSoundButtonClick);
        setStarButton(StarButton);
    }

    /// <summary>
    /// Needs at least two entries so the two buttons differ. The int form of Range excludes the
    /// upper bound, so id is 0 to Count-1, and the second id is the next one, wrapping around. With
    /// 3 entries and id 2, the buttons get 2 and 0.
    /// </summary>
    private void shuffleStoreButtons()
    {
        if (GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count < 2)
        {
            UnityEngine.Debug.LogError("Please check the GameSettings sprites/store link. We need at least 2.");
            return;
        }
        int id = UnityEngine.Random.Range(0, GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count);
        setStoreButton(StoreButton, id, StoreImage);
        id = (id + 1) % GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count;
        setStoreButton(StoreButton2, id, StoreImage2);
    }

    /// <summary>
    /// Opens this game's own store page, not one from PelteNixList.
    /// </summary>
    private void setStarButton(Button i_StoreButton) {
        i_StoreButton.onClick.RemoveAllListeners();
        i_StoreButton.onClick.AddListener(() =>
        {
            Utils.OpenUrlStore(GlobalConfig<GameSettings>.Instance.About.GooglePlayId, GlobalConfig<GameSettings>.Instance.About.AppStoreId);
            AnalyticsManager.LogEvent("Impression", "OpenUrl", GlobalConfig<GameSettings>.Instance.General.GameName);
        });
    }

    /// <summary>
    /// The click listener captures i_ID, so the entry's store ids and name are read from the list
    /// at click time. The sprite is set now, and only when an image is given.
    /// </summary>
    private void setStoreButton(Button i_StoreButton, int i_ID, Image i_StoreImage = null)
    {
        if (i_ID < GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count)
        {
            if (i_StoreImage != null)
            {
                i_StoreImage.sprite = GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].Sprite;
            }
            i_StoreButton.onClick.RemoveAllListeners();
            i_StoreButton.onClick.AddListener(() =>
            {
                Utils.OpenUrlStore(GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].AndroidStoreId, GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].iOSStoreId);
                AnalyticsManager.LogEvent("Impression", "OpenUrl", GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].Name);
            });
        }
        else
        {
            UnityEngine.Debug.LogError("Index is greater than the PelteNixList count");
        }
    }

    /// <summary>
    /// Each flag is flipped on its own, so if they differ they stay opposite; the icon shows only
    /// the music flag.
    /// </summary>
    private void OnSoundButtonClick()
    {
        StorageManager.StorageData.IsMusicMuted = !StorageManager.StorageData.IsMusicMuted;
        StorageManager.StorageData.IsSFXMuted = !StorageManager.StorageData.IsSFXMuted;
    }

#region Storage Events
    public void OnStorage_DataSaved()
    {
    }

    public void OnStorage_DataLoaded(StorageData i_StorageData)
    {
    }

    /// <summary>
    /// Keeps the icon matched to the music flag while the screen is open.
    /// </summary>
    public void OnStorage_DataValueChanged(StorageData i_StorageData)
    {
        SetImageToggleState();
    }
#endregion
}
