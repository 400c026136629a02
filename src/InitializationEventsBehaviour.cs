/*
 * Reports the ICoreLoopEvents methods through EventMethods for the ButtonBehaviour base. Every
 * relay is virtual, so a subclass can add work around any core-loop step.
 */
using System.Reflection;
using LorvaTor;
using UnityEngine;

public class InitializationEventsBehaviour : ButtonBehaviour, ICoreLoopEvents
{
    protected override MethodInfo[] EventMethods
    {
        get { return typeof(ICoreLoopEvents).GetMethods(); }
    }

    /// <summary>
    /// Each core-loop event forwards to LifeCycleManager.
    /// </summary>
    public virtual void OnCoreLoop_Awake()
    {
        Debug.LogError("SSSS");
        // An error-level log line is written before the call is passed on.
        LifeCycleManager.Instance.OnCoreLoop_Awake();
    }

    public virtual void OnCoreLoop_Start()
    {
        LifeCycleManager.Instance.OnCoreLoop_Start();
    }

    public virtual void OnCoreLoop_End()
    {
        LifeCycleManager.Instance.OnCoreLoop_End();
    }

    public virtual void OnCoreLoop_Reset()
    {
        LifeCycleManager.Instance.OnCoreLoop_Reset();
    }
}
