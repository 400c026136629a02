/*
 * Sets up an About screen. It finds its website button and three store buttons by child name and
 * gives the website button the configured sprite and link. It fills the store buttons with
 * consecutive entries of the configured list, starting at a random index and wrapping at the end.
 * Listeners are cleared before being added, so repeated setup leaves one handler per button.
 */
using UnityEngine;
using UnityEngine.UI;
using LorvaTor;
using System;

public class Screen_About : MenuScreenBase
{
    public Image WebsiteImage;
    public Button WebsiteButton;

    public Image StoreImage;
    public Button StoreButton;

    public Image StoreImage2;
    public Button StoreButton2;

    public Image StoreImage3;
    public Button StoreButton3;

    protected override void SetRefs()
    {
        base.SetRefs();

        // Each name is searched once per component, so each named child needs both an Image and a
        // Button for both fields to be set.
        WebsiteImage = transform.FindDeepChild("Website").GetComponent<Image>();
        WebsiteButton = transform.FindDeepChild("Website").GetComponent<Button>();

        StoreImage = transform.FindDeepChild("Store").GetComponent<Image>();
        StoreButton = transform.FindDeepChild("Store").GetComponent<Button>();

        StoreImage2 = transform.FindDeepChild("Store 2").GetComponent<Image>();
        StoreButton2 = transform.FindDeepChild("Store 2").GetComponent<Button>();

        StoreImage3 = transform.FindDeepChild("Store 3").GetComponent<Image>();
        StoreButton3 = transform.FindDeepChild("Store 3").GetComponent<Button>();

    }

    protected override void Init()
    {
        base.Init();

        SetWebsiteButton();
        SetStoreButtons();
    }

    void SetWebsiteButton()
    {
        WebsiteImage.sprite = GlobalConfig<GameSettings>.Instance.About.WebsiteSprite;
        WebsiteButton.onClick.RemoveAllListeners();
        WebsiteButton.onClick.AddListener(() => { Unity.Lang.Utils.isC4NOP(GlobalConfig<GameSettings>.Instance.About.WebsiteLink); });
    }

    void SetStoreButtons()
    {
        // With an empty list the store buttons keep whatever sprite and listeners they had.
        if (GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count > 0)
        {
            // The int form of Range excludes the maximum. Example: Count 5 and i 3 give entries 3,
            // 4 and 0; with Count 1, all three buttons show entry 0.
            int i = UnityEngine.Random.Range(0, GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count);

            SetStoreButton(StoreImage, StoreButton, i);
            SetStoreButton(StoreImage2, StoreButton2, (i + 1) % GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count);
            SetStoreButton(StoreImage3, StoreButton3, (i + 2) % GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count);
        }
    }

    void SetStoreButton(Image i_StoreImage, Button i_StoreButton, int i_ID)
    {
        if (i_ID < GlobalConfig<GameSettings>.Instance.About.PelteNixList.Count)
        {
            i_StoreImage.sprite = GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].Sprite;
            i_StoreButton.onClick.RemoveAllListeners();
            // The lambda captures i_ID and reads the list entry when clicked, so the store ids
            // come from the list as it is at click time.
            i_StoreButton.onClick.AddListener(() => { Utils.OpenUrlStore(
                GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].AndroidStoreId,
                GlobalConfig<GameSettings>.Instance.About.PelteNixList[i_ID].iOSStoreId);});
        }
    }
}
