/*
 * Shows a gift's countdown on screen. While waiting and when ready, it copies the inherited
 * progress fraction to the image fill and the remaining-time text to the label. The glow is off at
 * awake, turns on when the gift is ready and turns off again when the timer is reset.
 */
using UnityEngine;
using UnityEngine.UI;
using LorvaTor;
using System;

public class Gift : GiftBase
{
    [NotNull]
    public Text Text;

    [NotNull]
    public Image Progress;

    [NotNull]
    public Image Glow;

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();

        Glow.enabled = false;
    }

    protected override void WaitingForGift()
    {
        base.WaitingForGift();

        UpdateReferences();
    }

    protected override void GiftReady()
    {
        base.GiftReady();

        UpdateReferences();
        Glow.enabled = true;
    }

    void UpdateReferences()
    {
        Progress.fillAmount = m_ProgressPercentage;
        Text.text = m_TimeRemainingText;
    }

    public override void ResetGiftTime()
    {
        base.ResetGiftTime();

        Glow.enabled = false;
    }

}
