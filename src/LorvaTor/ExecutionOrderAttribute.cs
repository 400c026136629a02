using System;

/// <summary>
/// Script execution order of a behaviour class, as set in the project settings: lower runs first.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ExecutionOrderAttribute : Attribute
{
    public readonly int Order;

    public ExecutionOrderAttribute(int i_Order)
    {
        Order = i_Order;
    }
}
