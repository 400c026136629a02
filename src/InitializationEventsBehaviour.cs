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
    /// Only Awake forwards to LifeCycleManager; Start, End and Reset do nothing unless overridden.
    /// </summary>
    public virtual void OnCoreLoop_Awake()
    {
        Debug.LogError("SSSS");
        LifeCycleManager.Instance.OnCoreLoop_Awake();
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
}
