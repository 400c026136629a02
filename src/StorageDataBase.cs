/*
 * Holds the player's saved progress, currency, ad and settings values behind properties for the
 * Odin inspector and serializer. Every property setter goes through SetValue, which stores the
 * value and invokes onDataValueChanged, so a listener hears about each assignment. The HighScore
 * and CurrentScore setters also flip the IsHighScoreRound flag.
 */
using System;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class StorageDataBase
{
    /// <summary>
    /// Backing fields for the properties below; the properties, not these fields, carry the
    /// serialization attributes.
    /// </summary>
    private int m_GameLaunch;
    private bool m_IsTutorialFinished;
    private int m_SessionAttempts;
    private int m_TotalSessionAttempts;
    private int m_TotalVideosWatched;
    private bool m_RemoveAds;
    private int m_HighScore;
    private int m_CurrentScore;
    private int m_CurrentLevel;
    private int m_Coins;
    private int m_Diamonds;
    private bool m_IsMusicMuted;
    private bool m_IsSFXMuted;

    #region Game Loop

    /// <summary>
    /// Each property below follows the same pattern: a getter over its private field and a setter
    /// routed through SetValue.
    /// </summary>
    [ShowInInspector]
    [BoxGroup("Game Loop")]
    [OdinSerialize]
    [SerializeField]
    public int GameLaunch
    {
        get => m_GameLaunch;
        set => SetValue(ref m_GameLaunch, value);
    }

    [ShowInInspector]
    [BoxGroup("Game Loop")]
    [OdinSerialize]
    [SerializeField]
    public bool IsTutorialFinished
    {
        get => m_IsTutorialFinished;
        set => SetValue(ref m_IsTutorialFinished, value);
    }

    [ShowInInspector]
    [BoxGroup("Game Loop")]
    [OdinSerialize]
    [SerializeField]
    public int SessionAttempts
    {
        get => m_SessionAttempts;
        set => SetValue(ref m_SessionAttempts, value);
    }

    [ShowInInspector]
    [BoxGroup("Game Loop")]
    [OdinSerialize]
    [SerializeField]
    public int TotalSessionAttempts
    {
        get => m_TotalSessionAttempts;
        set => SetValue(ref m_TotalSessionAttempts, value);
    }

    #endregion

    #region Ads

    [ShowInInspector]
    [BoxGroup("Ads")]
    [OdinSerialize]
    [SerializeField]
    public int TotalVideosWatched
    {
        get => m_TotalVideosWatched;
        set => SetValue(ref m_TotalVideosWatched, value);
    }

    [ShowInInspector]
    [BoxGroup("Ads")]
    [OdinSerialize]
    [SerializeField]
    public bool RemoveAds
    {
        get => m_RemoveAds;
        set => SetValue(ref m_RemoveAds, value);
    }

    #endregion

    #region Level

    [ShowInInspector]
    [BoxGroup("Level")]
    [OdinSerialize]
    [SerializeField]
    public int HighScore
    {
        get => m_HighScore;
        set
        {
            SetValue(ref m_HighScore, value);
            // Setting HighScore marks a high score round and setting CurrentScore clears it, so
            // order matters. Assigning CurrentScore then HighScore leaves the flag true, and the
            // reverse order leaves it false.
            IsHighScoreRound = true;
        }
    }

    [ShowInInspector]
    [BoxGroup("Level")]
    [OdinSerialize]
    [SerializeField]
    public int CurrentScore
    {
        get => m_CurrentScore;
        set
        {
            SetValue(ref m_CurrentScore, value);
            IsHighScoreRound = false;
        }
    }

    /// <summary>
    /// A plain field, so assigning it does not raise onDataValueChanged.
    /// </summary>
    [ReadOnly]
    [BoxGroup("Level")]
    [ShowInInspector]
    public bool IsHighScoreRound;

    [ShowInInspector]
    [BoxGroup("Level")]
    [OdinSerialize]
    [SerializeField]
    public int CurrentLevel
    {
        get => m_CurrentLevel;
        set => SetValue(ref m_CurrentLevel, value);
    }

    #endregion

    #region Notifications

    [ShowInInspector]
    [BoxGroup("Notifications")]
    [OdinSerialize]
    [SerializeField]
    public DateTime GiftTime
    {
        get => m_GiftTime;
        set => SetValue(ref m_GiftTime, value);
    }

    [ShowInInspector]
    [BoxGroup("Notifications")]
    [OdinSerialize]
    [SerializeField]
    public bool IsNotificationAllowed
    {
        get => m_IsNotificationAllowed;
        set => SetValue(ref m_IsNotificationAllowed, value);
    }

    #endregion

    #region Store

    [ShowInInspector]
    [BoxGroup("Store")]
    [OdinSerialize]
    [SerializeField]
    public int Coins
    {
        get => m_Coins;
        set => SetValue(ref m_Coins, value);
    }

    [ShowInInspector]
    [BoxGroup("Store")]
    [OdinSerialize]
    [SerializeField]
    public int Diamonds
    {
        get => m_Diamonds;
        set => SetValue(ref m_Diamonds, value);
    }

    #endregion

    #region Settings

    [ShowInInspector]
    [BoxGroup("Settings")]
    [OdinSerialize]
    [SerializeField]
    public bool IsMusicMuted
    {
        get => m_IsMusicMuted;
        set => SetValue(ref m_IsMusicMuted, value);
    }

    [ShowInInspector]
    [BoxGroup("Settings")]
    [OdinSerialize]
    [SerializeField]
    public bool IsSFXMuted
    {
        get => m_IsSFXMuted;
        set => SetValue(ref m_IsSFXMuted, value);
    }

    [ShowInInspector]
    [BoxGroup("Settings")]
    [OdinSerialize]
    [SerializeField]
    public bool IsVibrationOn
    {
        get => m_IsVibrationOn;
        set => SetValue(ref m_IsVibrationOn, value);
    }
    #endregion

    /// <summary>
    /// Assigns and notifies unconditionally, so writing the same value again, for example Coins =
    /// Coins, still raises onDataValueChanged.
    /// </summary>
    protected void SetValue<T>(ref T i_Variable, T i_Value)
    {
        i_Variable = i_Value;
        onDataValueChanged();
    }
    
    [HideInInspector]
    public Action onDataValueChanged = () => {};

    /// <summary>
    /// Field initialisers run at construction wherever they are placed, so a new instance starts
    /// with GiftTime set to its creation time and with notifications and vibration on.
    /// </summary>
    private DateTime m_GiftTime = DateTime.Now;
    private bool m_IsNotificationAllowed = true;
    
    private bool m_IsVibrationOn = true;
}
