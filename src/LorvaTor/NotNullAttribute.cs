using System;

namespace LorvaTor
{
    /// <summary>
    /// Marks a reference that has to be assigned in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NotNullAttribute : Attribute
    {
    }
}
