/*
 * Exposes game-wide switches and counts read from Unity Remote Settings once RemoteSettingsManager
 * has flagged that its last update came from the server, and read from serialized defaults
 * otherwise. Each public property passes its key string and its default field to one of the
 * protected getters, so the remote value replaces the default only while that flag is set. The
 * Odin attributes put each read-only property and its default field in a shared horizontal group,
 * so the inspector shows them side by side under the Default and Remote columns.
 */
namespace LorvaTor
{
    using Sirenix.OdinInspector;
    using Sirenix.Serialization;
    /// <summary>
    /// No value is stored on reading: every property get calls a getter at the bottom, so results
    /// change as soon as the static server flag changes.
    /// </summary>
    public class GameRemoteSettingsBase
    {
        #region EditorCustoms

        /// <summary>
        /// The group name is what pairs this property with its default field below, which is fixed
        /// at 60 wide in the same group.
        /// </summary>
        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsDebugEnabled", 0f)]
        public bool IsDebugEnabled
        {
            // The key string, not the property name, is what gets looked up remotely, so renaming
            // the property does not change which remote value it reads.
            get { return GetRemoteBoolValue("IsDebugEnabled", m_IsDebugEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsAdsEnabled", 0f)]
        public bool IsAdsEnabled
        {
            get { return GetRemoteBoolValue("IsAdsEnabled", m_IsAdsEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsAdsDebugEnabled", 0f)]
        public bool IsAdsDebugEnabled
        {
            get { return GetRemoteBoolValue("IsAdsDebugEnabled", m_IsAdsDebugEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsFPSVisible", 0f)]
        public bool IsFPSVisible
        {
            get { return GetRemoteBoolValue("IsFPSVisible", m_IsFPSVisibleDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsVideosEnabled", 0f)]
        public bool IsVideosEnabled
        {
            get { return GetRemoteBoolValue("IsVideosEnabled", m_IsVideosEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsContinueAllowed", 0f)]
        public bool IsContinueAllowed
        {
            get { return GetRemoteBoolValue("IsContinueAllowed", m_IsContinueAllowedDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsInterstitialEnabled", 0f)]
        public bool IsInterstitialEnabled
        {
            get { return GetRemoteBoolValue("IsInterstitialEnabled", m_IsInterstitialEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsBannerEnabled", 0f)]
        public bool IsBannerEnabled
        {
            get { return GetRemoteBoolValue("IsBannerEnabled", m_IsBannerEnabledDefault); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsShowInterstitialOnLaunch", 0f)]
        public bool IsShowInterstitialOnLaunch
        {
            get { return GetRemoteBoolValue("IsShowInterstitialOnLaunch", m_IsShowInterstitialOnLaunch); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("InterstitialGameOverCounter", 0f)]
        public int InterstitialGameOverCounter
        {
            // Worked example: before any server update this returns the field's 6; after one, it
            // returns the server's int for this key, or 6 if the key is missing.
            get { return GetRemoteIntValue("InterstitialGameOverCounter", m_InterstitialGameOverCounter); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("UnityIdAndroid", 0f)]
        public int UnityIdAndroid
        {
            get { return GetRemoteIntValue("UnityIdAndroid", m_UnityIdAndroid); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("UnityIdIOS", 0f)]
        public int UnityIdIOS
        {
            get { return GetRemoteIntValue("UnityIdIOS", m_UnityIdIOS); }
        }

        [ShowInInspector]
        [HideLabel]
        [ReadOnly]
        [HorizontalGroup("IsAmazingEnabled", 0f)]
        public bool IsAmazingEnabled
        {
            get { return GetRemoteBoolValue("IsAmazingEnabled", m_IsAmazingEnabled); }
        }

        #endregion

        /// <summary>
        /// The group title is set only here, on the first default field, and heads both columns;
        /// every default field uses the same 60 width so the columns line up.
        /// </summary>
        [OdinSerialize]
        [HorizontalGroup("IsDebugEnabled", 60f, Title = "                               Default | Remote")]
        [LabelText("IsDebugEnabled")]
        private bool m_IsDebugEnabledDefault = true;

        [OdinSerialize]
        [HorizontalGroup("IsAdsEnabled", 60f)]
        [LabelText("IsAdsEnabled")]
        private bool m_IsAdsEnabledDefault = true;

        [OdinSerialize]
        [HorizontalGroup("IsAdsDebugEnabled", 60f)]
        [LabelText("IsAdsDebugEnabled")]
        private bool m_IsAdsDebugEnabledDefault;

        [OdinSerialize]
        [HorizontalGroup("IsFPSVisible", 60f)]
        [LabelText("IsFPSVisible")]
        private bool m_IsFPSVisibleDefault;

        [OdinSerialize]
        [HorizontalGroup("IsVideosEnabled", 60f)]
        [LabelText("IsVideosEnabled")]
        private bool m_IsVideosEnabledDefault = true;

        [OdinSerialize]
        [HorizontalGroup("IsContinueAllowed", 60f)]
        [LabelText("IsContinueAllowed")]
        private bool m_IsContinueAllowedDefault = true;

        [OdinSerialize]
        [HorizontalGroup("IsInterstitialEnabled", 60f)]
        [LabelText("IsInterstitialEnabled")]
        private bool m_IsInterstitialEnabledDefault;

        [OdinSerialize]
        [HorizontalGroup("IsBannerEnabled", 60f)]
        [LabelText("IsBannerEnabled")]
        private bool m_IsBannerEnabledDefault;

        [OdinSerialize]
        [HorizontalGroup("IsShowInterstitialOnLaunch", 60f)]
        [LabelText("IsShowInterstitialOnLaunch")]
        private bool m_IsShowInterstitialOnLaunch;

        [OdinSerialize]
        [HorizontalGroup("InterstitialGameOverCounter", 60f)]
        [LabelText("InterstitialGameOverCounter")]
        private int m_InterstitialGameOverCounter = 6;

        [OdinSerialize]
        [HorizontalGroup("UnityIdAndroid", 60f)]
        [LabelText("UnityIdAndroid")]
        private int m_UnityIdAndroid = 0;

        [OdinSerialize]
        [HorizontalGroup("UnityIdIOS", 60f)]
        [LabelText("UnityIdIOS")]
        private int m_UnityIdIOS = 0;

        [OdinSerialize]
        [HorizontalGroup("IsAmazingEnabled", 60f)]
        [LabelText("IsAmazingEnabled")]
        private bool m_IsAmazingEnabled = false;

        /// <summary>
        /// Shared by every bool property: while the static flag is false, the default is returned
        /// without reading RemoteSettings at all.
        /// </summary>
        protected bool GetRemoteBoolValue(string i_Key, bool i_DefaultValue)
        {
            // RemoteSettings.GetBool returns the same default when the key is absent from the
            // fetched settings.
            return RemoteSettingsManager.s_WasLastUpdatedFromServer ? UnityEngine.RemoteSettings.GetBool(i_Key, i_DefaultValue) : i_DefaultValue;
        }

        protected int GetRemoteIntValue(string i_Key, int i_DefaultValue)
        {
            // Same rule for ints: a missing key yields the default passed in, for example 6 for
            // the game-over counter.
            return RemoteSettingsManager.s_WasLastUpdatedFromServer ? UnityEngine.RemoteSettings.GetInt(i_Key, i_DefaultValue) : i_DefaultValue;
        }

        protected string GetRemoteStringValue(string i_Key, string i_DefaultValue)
        {
            // Same rule for strings: the default is used while the flag is false or when the key
            // is missing.
            return RemoteSettingsManager.s_WasLastUpdatedFromServer ? UnityEngine.RemoteSettings.GetString(i_Key, i_DefaultValue) : i_DefaultValue;

        }

    }
}
