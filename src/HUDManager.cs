/*
 * Drives the game HUD. On awake it routes the pause and input buttons to the game and input
 * managers, and it shows the level numbers, pass-through progress and diamond count. It also plays
 * a two-step scale pulse on the remaining pass-throughs counter. Awake and core-loop reset both
 * restore that counter's scale, and awake also refreshes the diamond text.
 */
using DG.Tweening;
using LorvaTor;
using UnityEngine;

public class HUDManager : HUDManagerBase
{
    public float PassthroughPulseSize = 1.1f;
    public float PassthroughPulseDuration = 0.5f;
    public Ease PassthroughPulseEaseIn;
    public Ease PassthroughPulseEaseOut;

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();
        HUDRefs.Pause.onDown = () => { PauseButton(); };
        HUDRefs.Input.onDown = () => { InputButton(); };

        Init();
        UpdateDiamonds();
    }

    public override void OnCoreLoop_Reset()
    {
        base.OnCoreLoop_Reset();
        Init();
    }

    private void Init()
    {
        // A pulse that is cut short can leave the counter enlarged, so its scale is forced back to
        // 1 here.
        HUDRefs.Passthroughs.transform.localScale = Vector3.one;
    }

    private void PauseButton()
    {
        GameManager.PauseGame();
    }

    private void InputButton()
    {
        InputManager.InputDown();
    }

    public void UpdateLevel(int i_CurrLevel)
    {
        // Levels are zero-based, so level 0 shows "1" as the current level and "2" as the next.
        HUDRefs.PreviousLevel.text = (i_CurrLevel + 1).ToString();
        HUDRefs.NextLevel.text = (i_CurrLevel + 2).ToString();
    }

    public void UpdateProgress(int i_CurrPassThroughs, int i_FinalPassthroughs, bool i_Animate)
    {
        // The float cast avoids integer division. For example, 3 of 12 gives a quarter-filled bar
        // and shows 9 remaining.
        HUDRefs.ProgressImage.fillAmount = (float)i_CurrPassThroughs / i_FinalPassthroughs;
        HUDRefs.Passthroughs.text = (i_FinalPassthroughs - i_CurrPassThroughs).ToString();

        if(i_Animate)
        {
            // Both pulse tweens share this id, so one kill cancels a pulse that is still running,
            // including its pending second half.
            DOTween.Kill(DOTweenIDs.PassthroughPulse); //Avoid doing a tween on a null object - reset anim
            // SetUpdate(true) runs on unscaled time, so the pulse still plays while timeScale is 0
            // during a pause.
            HUDRefs.Passthroughs.transform.DOScale(PassthroughPulseSize, PassthroughPulseDuration).SetEase(PassthroughPulseEaseIn).SetUpdate(true).SetId(DOTweenIDs.PassthroughPulse);
            // The delay matches the first tween's duration, so the scale grows to
            // PassthroughPulseSize and then eases back to 1.
            HUDRefs.Passthroughs.transform.DOScale(1, PassthroughPulseDuration).SetEase(PassthroughPulseEaseOut).SetDelay(PassthroughPulseDuration).SetUpdate(true).SetId(DOTweenIDs.PassthroughPulse);
        }
    }

    public void UpdateDiamonds()
    {
        HUDRefs.DiamondText.text = StorageManager.StorageData.Diamonds.ToString();
    }
}
