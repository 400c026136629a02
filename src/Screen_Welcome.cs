/*
 * Start screen. Enabling it opens it when OpenOnStart is set, tapping starts the game and hides
 * it, and the quit button asks for confirmation through the message box. Open and Close set the
 * canvas group's state directly, and GamePlayReset shows the screen again with a pulsing
 * tap-to-play text.
 */
using LorvaTor;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class Screen_Welcome : MenuScreenBase
{
    public bool OpenOnStart = true;
    public Text TapToPlay;

    protected override void Late_OnEnable()
    {
        base.Late_OnEnable();

        if (OpenOnStart)
            Open();
    }

    /// <summary>
    /// Sets active, interactable, full alpha and scale 1 at once, with no tween, so the screen is
    /// fully shown in the same frame.
    /// </summary>
    public override void Open()
    {
        gameObject.SetActive(true);
        CanvasGroup.gameObject.SetActive(true);
        CanvasGroup.interactable = true;
        CanvasGroup.alpha = 1;
        Screen.localScale = Vector3.one;
    }

    public override void Close()
    {
        // Hides only the canvas group's object; the screen's own object stays active.
        CanvasGroup.gameObject.SetActive(false);
    }

    public void TapToStart()
    {
        GameManager.OnGame_Start();
        Close();
    }

    public void OpenSettings()
    {
        MenuManager.OpenMenuScreen("Screen_Settings");
    }

    public void CloseGame()
    {
        // Yes is shown but is not a closing button, so it quits without closing the box; No only
        // closes it.
        MenuManager.MenuScreensRefs.MessageBox.Open("Do you want to quit?", MessageBox.Builder()
            .SetActiveButtons(eMessageBoxButtons.No | eMessageBoxButtons.Yes)
            .SetClosingButtons(eMessageBoxButtons.No)
            .SetYesButtonCallBack(() =>
            {
                Application.Quit();
            }));
    }

    protected override void GamePlayReset()
    {
        CanvasGroup.gameObject.SetActive(true);

        // The last reset's loop is killed, then a zero-length fade resets alpha to 1. The loop then
        // fades 1 to 0 and back every 0.65 s, forever (-1 loops).
        DOTween.Kill(TapToPlay);
        TapToPlay.DOFade(1, 0);
        TapToPlay.DOFade(0, 0.65f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }
}
