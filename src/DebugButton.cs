/*
 * Sends ad debug actions on to the global ads manager at Managers.Instance.Global.Ads, one method
 * per action, and adds an FPS toggle. The component keeps no state of its own. Its load queries
 * return whatever the ads manager reports.
 */
using System.Reflection;
using LorvaTor;
using UnityEngine;

public class DebugButton : ButtonBehaviour, IAdDebugButton
{
    /// <summary>
    /// Returns, through reflection, the methods declared on IAdDebugButton as the event list for
    /// the ButtonBehaviour base.
    /// </summary>
    protected override MethodInfo[] EventMethods
    {
        get { return typeof(IAdDebugButton).GetMethods(); }
    }

    public void RequestBanner()
    {
        Managers.Instance.Global.Ads.RequestBanner();
    }

    public void ShowBanner()
    {
        Managers.Instance.Global.Ads.ShowBanner();
    }

    public void HideBanner()
    {
        Managers.Instance.Global.Ads.HideBanner();
    }

    public void RequestInterstital()
    {
        Managers.Instance.Global.Ads.RequestInterstital();
    }

    public void ShowInterstitial()
    {
        Managers.Instance.Global.Ads.ShowInterstitial();
    }

    public void ShowRewardVideo()
    {
        // The lambda ignores the network name it receives and only writes an error-level log line.
        Managers.Instance.Global.Ads.ShowRewardVideo((i_Network) => { Debug.LogError("DebugButton: RewardVideo finished"); });
    }
    
    public void ShowRewardVideo(System.Action<string> i_RewardCallback)
    {
        // The caller's callback gets the network name before the log line is written.
        Managers.Instance.Global.Ads.ShowRewardVideo((i_Network) =>
        {
            i_RewardCallback.InvokeSafe(i_Network);
            Debug.LogError("DebugButton: RewardVideo finished");
        });
    }

    public void ShowTestSuite()
    {
        Managers.Instance.Global.Ads.ShowTestSuite();
    }

    public bool IsInterstitialLoaded()
    {
        return Managers.Instance.Global.Ads.IsInterstitialLoaded();
    }

    public bool IsRewardVideoLoaded()
    {
        return Managers.Instance.Global.Ads.IsRewardVideoLoaded();
    }

    public void ToggleFPS()
    {
        // An Fps component is added to the ads manager's GameObject when none is there and
        // destroyed otherwise, so repeated calls switch it on and off in turn.
        if (Managers.Instance.Global.Ads.gameObject.GetComponent<Fps>() == null)
        {
            Managers.Instance.Global.Ads.gameObject.AddComponent<Fps>();
        }
        else
        {
            Destroy(Managers.Instance.Global.Ads.gameObject.GetComponent<Fps>());
        }
    }
}
