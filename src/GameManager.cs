/*
 * Runs the game session on top of GameManagerBase. Starting a level starts the balls, the HUD and
 * the main platform. While IsPlaying is set, input rotates the middle platform, and each passed
 * ball counts toward the level's requirement. A diamond pickup reappears on a repeating timer. A
 * loss leads either to the continue offer or straight to a restart, and IsPlaying gates input and
 * pause throughout.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using LorvaTor;
using Crystal;

public class GameManager : GameManagerBase 
{
    #region Fields

    [HideInInspector]
    public GameManagerRefs Refs;

    public float DelayToRestartGame = 1f;
    public float TimeBetweenDiamondSpawn = 4f;

    public bool IsGodMode;

    [ReadOnly]
    public bool IsPlaying;

    #endregion

    #region Simulate Device

    public string CurrentSimulateDevice => "Simulate Device: " + SafeArea.Sim;

    [Button(Name = "$CurrentSimulateDevice")]
    public void SimulateDevice()
    {
        // Steps SafeArea.Sim to the next enum value and wraps from the last value to the first. A
        // value that is not found leaves index at -1, which also lands on the first value.
        SafeArea.SimDevice[] values = (SafeArea.SimDevice[]) System.Enum.GetValues(typeof(SafeArea.SimDevice));

        int index = -1;

        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] == SafeArea.Sim)
            {
                index = i;
                break;
            }
        }

        index++;
        if(index >= values.Length)
        {
            index = 0;
        }

        SafeArea.Sim = values[index];
        Debug.Log("SafeArea: " + SafeArea.Sim);
    }

    #endregion
    #region Life Cycle Events

    public override void OnCoreLoop_Awake()
    {
        base.OnCoreLoop_Awake();

        Init();
    }

    public override void OnCoreLoop_Reset()
    {
        base.OnCoreLoop_Reset();

        Init();
    }

    public override void OnGame_Start()
    {
        base.OnGame_Start();

        StartLevel();
    }

    #endregion

    #region Private Methdos

    public void StartLevel()
    {
        Refs.PlatformManager.StartBalls();
        GameManager.IsPlaying = true;
        ResetDiamond();
        HUDManager.UpdateLevel(LevelManager.CurrentLevel);
        HUDManager.UpdateProgress(0, LevelManager.CurrLevelConfig.PassThroughRequired, true);
        Refs.PlatformManager.StartMainPlatform();
    }

    public void PauseGame()
    {
        if (!IsPlaying)
        {
            return;
        }

        MenuManager.OpenMenuScreen("Screen_Pause");
        OnGame_Pause();
    }

    public override void OnGame_UnPause()
    {
        base.OnGame_UnPause();
    }

    public override void OnGame_Continue()
    {
        base.OnGame_Continue();
        // The level manager was paused when the continue screen opened, so a continue has to
        // unpause it, and play takes input again.
        LevelManager.OnGame_UnPause();
        IsPlaying = true;
    }

    private void Init()
    {
        Refs.Diamond.enabled = false;
        IsPlaying = false;
    }

    public void InputDown()
    {
        if (IsPlaying)
        {
            Refs.PlatformManager.RotateMiddle();
        }
    }

    public void GameOver()
    {
        // With MaxContinuesAmount 1, the first loss (CurrContinuesAmount 0) goes to the continue
        // offer. After a continue the base raises the count to 1, so the next loss ends the game.
        if (CurrContinuesAmount < MaxContinuesAmount)
        {
            Refs.PlatformManager.StopBalls();
            DOVirtual.DelayedCall(DelayToRestartGame, OnGame_OnGamePreOver);
        }
        else
        {
            DOVirtual.DelayedCall(DelayToRestartGame, OnGame_OnGameOver);
        }
    }

    public override void OnGame_OnGamePreOver()
    {
        base.OnGame_OnGamePreOver();
        // Out of play while the offer is up, so neither pause nor input reach the board.
        IsPlaying = false;
        
        // With no reward video, OnGame_OnGameOver sees the GamePreOver state the base has just set
        // and takes its final branch, which counts the attempt and restarts.
        if (AdsMediationManager.IsRewardVideoLoaded())
        {
            LevelManager.OnGame_Pause();
        }
        else
        {
            OnGame_OnGameOver();
        }
    }

    public override void OnGame_OnGameOver()
    {
        base.OnGame_OnGameOver();
        GameManager.RestartGame();
    }

    public void BallPassed()
    {
        LevelManager.CurrPassThrough++;
        HUDManager.UpdateProgress(LevelManager.CurrPassThrough, LevelManager.CurrLevelConfig.PassThroughRequired, true);
        // With PassThroughRequired 10, the tenth pass completes the level instead of calling
        // BallPassThrough.
        if (LevelManager.CurrPassThrough == LevelManager.CurrLevelConfig.PassThroughRequired)
        {
            LevelManager.LevelCompleted();
            return;
        }
        LevelManager.BallPassThrough();
    }

    public void ResetDiamond()
    {
        Refs.Diamond.enabled = false;
        SpawnDiamond();
    }

    public void SpawnDiamond()
    {
        // Killing the pending call by its id keeps only one timer alive when ResetDiamond runs
        // again.
        DOTween.Kill(DOTweenIDs.DiamondSpawn, false);
        DOVirtual.DelayedCall(TimeBetweenDiamondSpawn, () =>
        {
                // Re-enables the diamond and schedules itself again, so the diamond returns every
                // TimeBetweenDiamondSpawn seconds, 4 by default.
                Refs.Diamond.enabled = true;
                SpawnDiamond();
        }).SetId(DOTweenIDs.DiamondSpawn);
    }

    public void DiamondPickup()
    {
        // Only an enabled diamond counts, so a repeated pickup before the next spawn adds nothing.
        if (Refs.Diamond.enabled)
        {
            Refs.Diamond.enabled = false;
            Refs.DiamondParticles.Play();
            StorageManager.StorageData.Diamonds++;
            HUDManager.UpdateDiamonds();
            SoundManager.PlaySFX(SoundManager.GrowSFX, 1f);
        }
        else return;
    }
    #endregion
}
