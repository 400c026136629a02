// Stand-in for Odin's utilities (Sirenix.Utilities): ForEach over an enumerable and the global-config attribute.
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }

    /// <summary>Where a GlobalConfig asset lives in the editor.</summary>
    public class GlobalConfigAttribute : Attribute
    {
        public string AssetPath;
        public bool UseAsset;
        public GlobalConfigAttribute(string assetPath) { AssetPath = assetPath; }
    }
}
