/*
 * Initialises Unity Ads with a game id and shows a rewarded video on request, keeping the caller's
 * success and end callbacks until the show result comes back. HandleShowResult records a finished
 * view in storage and analytics, reports every outcome to LifeCycleManager, and then calls the end
 * callback.
 */
using System;
using LorvaTor;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityVideo
{
    private Action<string> m_RewardVideoSuccess;
    private Action m_RewardVideoEnd;

    private string m_PlaceIdAndroid;
    private string m_PlaceIdIOS;
    private string m_PlacementId;
    private string m_GameId;

    public void Init(string i_PlaceIDAndroid, string i_PlaceIDIos, string i_PlacementId = "rewardedVideo")
    {
        m_PlaceIdAndroid = i_PlaceIDAndroid;
        m_PlaceIdIOS = i_PlaceIDIos;
        m_PlacementId = i_PlacementId;
        
        m_GameId = m_PlaceIdAndroid;
        
        Debug.Log("UnityAds Init with: " + m_GameId);

        Advertisement.Initialize(m_GameId);
    }
    
    /// <summary>
    /// Callbacks are stored only when a video is available; otherwise nothing is invoked, not even
    /// the start or end callback.
    /// </summary>
    public void ShowReward(Action<string> i_RewardVideoSuccess, Action i_RewardVideoStart = null, Action i_RewardVideoEnd = null)
    {
        if (IsRewardVideoAvailable())
        {
            m_RewardVideoSuccess = i_RewardVideoSuccess;
            m_RewardVideoEnd = i_RewardVideoEnd;

            var options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            
            i_RewardVideoStart.InvokeSafe();

            // In the editor no ad is shown and a Finished result is handled straight away, so the
            // reward path can be tested.
            if (Application.isEditor)
            {
                HandleShowResult(ShowResult.Finished);
            }
            else
            {
                Debug.LogError("UnityVideo-ShowReward(), Showing UnityAds Reward Video");
                Advertisement.Show(m_PlacementId, options);
            }
        }
        else
        {
            Debug.LogError("UnityVideo-ShowReward(), RewardVideo is not available");
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.LogError("UnityAds-HandleShowResult(), [Finished] Video rewarded event received");

            // Only a finished view counts toward TotalVideosWatched and reaches the success
            // callback.
            LorvaTor.Managers.Instance.Global.Storage.StorageData.TotalVideosWatched++;

            LorvaTor.Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoRewarded");

            LorvaTor.LifeCycleManager.Instance.OnAds_RewardVideoShown("UnityAds", true);

            m_RewardVideoSuccess.InvokeSafe("UnityAds");
            // Cleared after use so a later result does not repeat the reward; m_RewardVideoEnd is
            // kept and runs for each result.
            m_RewardVideoSuccess = null;
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogError(string.Format("UnityAds-HandleShowResult(), [Skip] Video closed event received"));

            LorvaTor.Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoClosed");

            LorvaTor.LifeCycleManager.Instance.OnAds_RewardVideoShown("UnityAds", false);
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError(string.Format("UnityAds-HandleShowResult(), [Fail] Video Failed to load event received"));

            LorvaTor.Managers.Instance.Global.Analytics.LogEvent("Ads", "UnityAds", "VideoFailedToLoad");

            LorvaTor.LifeCycleManager.Instance.OnAds_RewardVideoShown("UnityAds", false);
        }

        // Runs after every outcome, whether finished, skipped or failed.
        m_RewardVideoEnd.InvokeSafe();
    }

    public bool IsRewardVideoAvailable()
    {
        // Both checks are needed: IsReady is asked only once the SDK reports it is initialised.
        return Advertisement.isInitialized && Advertisement.IsReady();
    }
}
