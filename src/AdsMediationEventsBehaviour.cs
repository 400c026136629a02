/*
 * Lets a UI button raise one ad event picked in the inspector. The base button class lists and
 * invokes the methods that EventMethods returns, here the IAdsEvents methods. Each implementation
 * below passes the call unchanged to the LifeCycleManager singleton.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;
using LorvaTor;

/// <summary>
/// This class is used to invoke LorvaTor.IAdsEvents interface methods on UI clicks.
/// </summary>
public class AdsMediationEventsBehaviour :  ButtonBehaviour, IAdsEvents
{
    #region Class Methods

    /// <summary>
    /// These methods are reflected from the interface, so Invoke on this instance runs the matching
    /// implementation below.
    /// </summary>
    protected override MethodInfo[]         EventMethods            { get { return typeof(IAdsEvents).GetMethods(); } }

    #endregion

    #region Life Cycle Events

    public void OnAds_BannerShown(string i_AdNetwork, bool i_Success)
    {
        Singleton<LifeCycleManager>.Instance.OnAds_BannerShown(i_AdNetwork, i_Success);
    }

    public void OnAds_InterstitialShown(string i_AdNetwork, bool i_Success)
    {
        Singleton<LifeCycleManager>.Instance.OnAds_InterstitialShown(i_AdNetwork, i_Success);
    }

    public void OnAds_RewardVideoShown(string i_AdNetwork, bool i_Success)
    {
        Singleton<LifeCycleManager>.Instance.OnAds_RewardVideoShown(i_AdNetwork, i_Success);
    }

    #endregion
}
