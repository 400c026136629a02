/*
 * Component that keeps an inspector-editable table of SDK version entries, serialized through
 * Odin.
 */
using UnityEngine;
using System.Collections.Generic;

using Sirenix.OdinInspector;
using Sirenix.Utilities;

namespace LorvaTor
{
    public class SDKVersions : SerializedMonoBehaviour
    {
        [TableList]
        public List<SDKVersionInfo> SDKVersionsInfo = new List<SDKVersionInfo>();
    }

}
