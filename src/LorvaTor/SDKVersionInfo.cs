using System;

namespace LorvaTor
{
    /// <summary>
    /// One row of the SDK versions table.
    /// </summary>
    [Serializable]
    public class SDKVersionInfo
    {
        public string Name;
        public string Version;
    }
}
