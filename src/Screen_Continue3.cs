/*
 * Offers to continue a lost game. On open a bar drains from full to empty, and when it runs out
 * NoContinue ends the game. The video button pauses the bar and shows a reward video whose
 * callback closes the screen. That close continues the game, unless the close button set
 * PressedClose, in which case the game ends.
 */
using LorvaTor;
using DG.Tweening;
using UnityEngine.UI;

public class Screen_Continue3 : MenuScreenBase
{
    /// <summary>
    /// Seconds the bar takes to drain; with Ease.Linear and 5 s it is half full after 2.5 s.
    /// </summary>
    public float ProgressBarDuration = 5f;

    [NotNull]
    public Button AdsVideoButton;

    [NotNull]
    public Button NoContinueButton;

    [NotNull]
    public Image ProgressBar;

    /// <summary>
    /// Set by the close button, read and cleared when the close ends, and cleared again on open.
    /// </summary>
    private bool PressedClose;

    protected override void SetRefs()
    {
        AdsVideoButton = transform.FindDeepChild("Ads Video Button").GetComponent<Button>();
        ProgressBar = transform.FindDeepChild("Progress Bar").GetComponent<Image>();
        NoContinueButton = transform.FindDeepChild("No Continue Button").GetComponent<Button>();
        base.SetRefs();
    }

    protected override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();
        PressedClose = false;
        ProgressBar.fillAmount = 1;
    }

    protected override void GamePlayReset()
    {
        base.GamePlayReset();
        // Each listener is removed before it is added, so repeated resets leave one listener per
        // button.
        AdsVideoButton.onClick.RemoveAllListeners();
        AdsVideoButton.onClick.AddListener(ContinueWithVideo);
        NoContinueButton.onClick.RemoveAllListeners();
        NoContinueButton.onClick.AddListener(NoContinue);
    }
    protected override void OnScreenOpenEnd()
    {
        base.OnScreenOpenEnd();
        // SetUpdate(true) makes the tween ignore Time.timeScale, so the countdown runs even while
        // game time is stopped.
        ProgressBar.DOFillAmount(0, ProgressBarDuration)
            .SetEase(Ease.Linear)
            .SetUpdate(true)
            .OnComplete(() => {
                NoContinue();
            });
    }

    /// <summary>
    /// The close button declines the offer, as the No Continue button does.
    /// </summary>
    public override void OnCloseButtonClicked()
    {
        PressedClose = true;
    }

    protected override void OnScreenCloseEnd()
    {
        base.OnScreenCloseEnd();
        // A close by the close button ends the game; any other close (after a watched video)
        // continues it. The flag is then cleared for the next open.
        if (!PressedClose)
            this.GameManager.OnGame_Continue();
        else
            NoContinue();
        PressedClose = false;
    }

    public void NoContinue()
    {
        GameManager.OnGame_OnGameOver();
    }

    public void ContinueWithVideo()
    {
        // The bar is paused first so the countdown cannot end the game while the video plays.
        PauseProgressBar();
        // The callback closes the screen whatever network value it gets, and since PressedClose is
        // false that close continues the game.
        Managers.Instance.Global.Ads.ShowRewardVideo((i_Network) => {
            Close();
        });
    }

    private void PauseProgressBar() {
        ProgressBar.DOPause();
    }
}
