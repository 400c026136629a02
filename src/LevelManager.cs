/*
 * Tracks level progress and speeds up play as balls are added. Each added ball tweens
 * Time.timeScale to the next entry of TimeScalePerBalls. Pause sets timeScale to zero, and unpause
 * restores the entry for the current ball count. A global reset resumes at the stored high score
 * as the level, resets counters and refreshes the HUD. Completing a level advances the level and
 * score, then hands the transition to the platform manager.
 */
using DG.Tweening;
using LorvaTor;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : LevelManagerBase
{
    public List<LevelConfig> LevelsConfig = new List<LevelConfig>();
    public float AnimateTimeScaleDuration = 0.25f;
    public List<float> TimeScalePerBalls = new List<float>();
    [ReadOnly]
    public int CurrPassThrough;
    private int m_AmountOfBalls;

    #region Properties
    public LevelConfig CurrLevelConfig
    {
        get
        {
            // Past the end of the list the last config is reused, so with 5 configs level 7 uses
            // index 4.
            if (CurrentLevel >= LevelsConfig.Count)
            {
                return LevelsConfig[LevelsConfig.Count - 1];
            }
            return LevelsConfig[CurrentLevel];
        }
    }
    #endregion

    public void BallPassThrough()
    {
        // At either configured pass-through count, a ball is added, time speeds up and one more
        // platform is activated.
        if(CurrPassThrough == CurrLevelConfig.ThirdBallAt || CurrPassThrough == CurrLevelConfig.FourthBallAt)
        {
            UpdateTime(false);
            GameManager.Refs.PlatformManager.ActivateNewPlatform();
        }
    }

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();
        GlobalReset();
    }

    public override void GlobalReset()
    {
        base.GlobalReset();
        // The base reset has already zeroed the score. Both level and score are now set to the
        // high score, which leaves the high score unchanged because it is not exceeded.
        CurrentLevel = Score = HighScore;
        ResetVariables();

        HUDManager.UpdateProgress(LevelManager.CurrPassThrough, LevelManager.CurrLevelConfig.PassThroughRequired, false);
        HUDManager.UpdateLevel(CurrentLevel);
    }

    private void ResetVariables()
    {
        CurrPassThrough = 0;
        m_AmountOfBalls = 0;
        UpdateTime(true);
    }

    public void LevelCompleted()
    {
        CurrentLevel += 1;
        Score += 1;

        // Ball count returns to 0 and timeScale tweens back to the first entry for the new level.
        ResetVariables();
        GameManager.Refs.PlatformManager.LevelComplete();
    }

    public void UpdateTime(bool i_Reset)
    {
        if (!i_Reset)
            m_AmountOfBalls += 1;

        // TimeScalePerBalls needs entry 0 for the reset state plus one entry per added ball,
        // because m_AmountOfBalls indexes it directly.
        DOTween.To(() => Time.timeScale, x => Time.timeScale = x, TimeScalePerBalls[m_AmountOfBalls], AnimateTimeScaleDuration);
    }

    public override void OnGame_Pause()
    {
        base.OnGame_Pause();
        Time.timeScale = 0;
    }

    public override void OnGame_UnPause()
    {
        base.OnGame_UnPause();
        // This restores the rate for the current ball count, not whatever value a running
        // timeScale tween had reached.
        Time.timeScale = TimeScalePerBalls[m_AmountOfBalls];
    }
}
