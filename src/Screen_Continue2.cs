/*
 * Offers a timed continue. When the open animation ends, a progress bar shrinks to zero width over
 * ProgressBarDuration seconds. Running out counts as a refusal and closes the screen. When the
 * close animation finishes, PressedClose decides the result: false continues the game and true
 * ends it. A successful reward video closes the screen with the flag still false.
 */
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class Screen_Continue2 : MenuScreenBase {

    public float ProgressBarDuration = 5;
    
    [NotNull]
    public Button AdsVideoButton;
    
    [NotNull]
    public Image ProgressBar;

    /// <summary>
    /// True means the game ends when closing finishes. The close button, the timer running out and
    /// a fresh Open are what set it.
    /// </summary>
    private bool PressedClose = false;

    private Vector2 m_ProgressBarFullSize;

    protected override void SetRefs() {
        base.SetRefs();
        AdsVideoButton = transform.FindDeepChild("Ads Video Button").GetComponent<Button>();
        ProgressBar = transform.FindDeepChild("Progress Bar").GetComponent<Image>();
    }

    protected override void Init() {
        // The width captured here is what Open restores for each new offer.
        m_ProgressBarFullSize = ProgressBar.rectTransform.sizeDelta;
        base.Init();
    }

    /// <summary>
    /// Each offer starts with a full bar and a fresh choice, whatever the last one left.
    /// </summary>
    public override void Open() {
        base.Open();
        PressedClose = false;
        ProgressBar.rectTransform.sizeDelta = m_ProgressBarFullSize;
    }

    protected override void GamePlayReset() {
        base.GamePlayReset();
        AdsVideoButton.onClick.RemoveAllListeners();
        AdsVideoButton.onClick.AddListener(ContinueWithVideo);
        // Added after the base listeners, so it runs after Close in the same click, before the
        // close animation can finish and read the flag.
        CloseButton.onClick.AddListener(() => PressedClose = true);
    }

#region Animate To Close
    protected override void OnScreenOpenEnd() {
        base.OnScreenOpenEnd();
        
        // Only the width shrinks; the height is kept. With a duration of 5, the bar is empty and
        // the screen starts closing 5 seconds after it finishes opening.
        ProgressBar.rectTransform.DOSizeDelta(new Vector2(0, ProgressBar.rectTransform.sizeDelta.y), ProgressBarDuration).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
            PressedClose = true;
            Close();
        });

    }

    protected override void OnScreenCloseEnd() {
        base.OnScreenCloseEnd();
        
        if (!PressedClose) {
            GameManager.OnGame_Continue();
        }else {
            GameManager.OnGame_OnGameOver();
        }
    }
#endregion
    

    public void NoContinue() {
        GameManager.OnGame_OnGameOver();
    }

    public void ContinueWithVideo() {
        UnityEngine.Debug.LogError("Continue With RewardVideo");
        // Pausing stops the bar's completion callback from ending the offer while the video plays.
        PauseProgressBar();
        Managers.Instance.Global.Ads.ShowRewardVideo(Success,null,null);

        void Success(string i_Network) {
           Close();
        }
    }

    private void PauseProgressBar() {
        ProgressBar.DOPause();
        ProgressBar.rectTransform.DOPause();
    }

  
}
