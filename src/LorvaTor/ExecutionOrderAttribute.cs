using System;

/// <summary>
/// Script execution order of a behaviour class, as set in the project settings: lower runs first.
/// Subclasses take the order of their nearest base that has one.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ExecutionOrderAttribute : UnityEngine.DefaultExecutionOrder
{
    public ExecutionOrderAttribute(int i_Order) : base(i_Order)
    {
    }
}
