/*
 * Runs a timed gift. Each update compares the stored GiftTime with the clock and shows an mm:ss
 * countdown and progress while time remains, then switches to a claimable state once the deadline
 * passes. A claim succeeds only when the gift is ready and the tutorial is finished. Granting
 * moves GiftTime MinutesToAdd ahead, schedules reminder notifications and clears the ready flag.
 * GiftTime is stored in StorageManager.StorageData, so the component does not hold the deadline
 * itself.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using System;
using UnityEngine;

public class GiftBase : LifeCycleAttacher, ICoreLoopEvents, IUpdateEvents
{
    /// <summary>
    /// GiftReady sets this flag and ResetGiftTime clears it. It also stops GiftReady from running
    /// again on each frame after the deadline.
    /// </summary>
    [PropertyOrder(-20)]
    [ReadOnly]
    public bool IsGiftEnabled;

    #region Serialized Fields

    [ReadOnly, BoxGroup("Time"), ShowInInspector, TooltipAttribute("Percentage from 0 - 1")]
    [Header("Progress")]
    protected float m_ProgressPercentage;

    [ReadOnly, BoxGroup("Time"), ShowInInspector]
    protected string m_TimeRemainingText;

    [BoxGroup("Time")]
    public float MinutesToAdd = 60;

    #endregion Serialized Fields

    #region Odin Serialized Fields

    [ReadOnly, BoxGroup("Time"), PropertyOrder(-10), ShowInInspector]
    private DateTime GiftTime
    {
        get { return StorageManager.StorageData.GiftTime; }
        set { StorageManager.StorageData.GiftTime = value; }
    }

    #endregion Odin Serialized Fields

    #region Protected Fields	

    protected TimeSpan m_TimeRemaining;

    #endregion Protected Fields	

    public virtual void OnCoreLoop_Awake()
    {
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }

    public virtual void OnCoreLoop_Reset()
    {
    }

    public virtual void OnUpdate_Update()
    {
        // At the deadline or past it, TotalMinutes is zero or negative and the ready branch runs.
        m_TimeRemaining = GiftTime - DateTime.Now;
        if (m_TimeRemaining.TotalMinutes > 0)
        {
            WaitingForGift();
        }
        else
        {
            if (IsGiftEnabled == false)
            {
                GiftReady();
            }
        }
    }

    protected virtual void WaitingForGift()
    {
        m_TimeRemainingText = string.Format("{0}:{1}", m_TimeRemaining.Minutes.ToString("00"), m_TimeRemaining.Seconds.ToString("00"));
        // Progress is elapsed time over the full interval: with MinutesToAdd 60 and 15 minutes
        // left, (60 - 15) / 60 = 0.75.
        m_ProgressPercentage = (float)((MinutesToAdd - m_TimeRemaining.TotalMinutes) / MinutesToAdd);
    }

    protected virtual void GiftReady()
    {
        IsGiftEnabled = true;
        m_TimeRemainingText = "CLAIM!";
        m_ProgressPercentage = 1;
    }

    /// <summary>
    /// This function is called when users attempts to claim the gift
    /// </summary>
    public void ClaimGift()
    {
        if (IsGiftEnabled
            && StorageManager.StorageData.IsTutorialFinished)
        {
            GrantGift();
        }
        else
        {
            Debug.LogError("GIFT NOT READY");
        }
    }

    /// <summary>
    /// This function is called after user has completed all requirements and
    /// Awarded with gift.
    /// </summary>
    public void GrantGift()
    {
        ResetGiftTime();
    }

    public virtual void ResetGiftTime()
    {
        GiftTime = DateTime.Now.AddMinutes(MinutesToAdd);
        SetNotification();
        IsGiftEnabled = false;
    }

    private void SetNotification()
    {
        if (StorageManager.StorageData.IsNotificationAllowed)
        {
            Debug.Log("Set Notification Allowed and Scheduling");

            StorageManager.StorageData.IsNotificationAllowed = true;
            // The reminder goes a quarter minute past the deadline, so the default 60 gives 60.25.
            NotificationsManager.ScheduleGift(MinutesToAdd + 0.25f);
        }
    }

    #region Debug / Editor

    [BoxGroup("Debug")]
    private void Grant()
    {
        GrantGift();
    }

    [BoxGroup("Debug")]
    private void SetHalfTime()
    {
        // The deadline moves to half the interval, so the next update shows progress near 0.5.
        GiftTime = DateTime.Now.AddMinutes(MinutesToAdd * 0.5f);
    }

    [BoxGroup("Debug")]
    private void ResetTimer()
    {
        // A deadline of now makes the next update take the ready branch.
        GiftTime = DateTime.Now;
    }

    #endregion Debug / Editor
}
