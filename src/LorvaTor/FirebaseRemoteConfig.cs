using System;
using System.Collections.Generic;
using System.Globalization;
using FirebaseWrapper;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Firebase remote config values: each property returns the activated remote value, or its
    /// local default until one is set.
    /// </summary>
    [Serializable]
    public class FirebaseRemoteConfig
    {
        public bool IsDeveloperMode;
        public int FetchTimeSpanHours = 12;

        [SerializeField]
        private bool m_IsAdsEnabledDefault = true;

        [SerializeField]
        private int m_MaxContinueAmountDefault = 1;

        public bool IsAdsEnabled => getValue("IsAdsEnabled", m_IsAdsEnabledDefault);

        public int MaxContinueAmount => getValue("MaxContinueAmount", m_MaxContinueAmountDefault);

        /// <summary>
        /// Hands the local defaults to Firebase, under the keys the properties read.
        /// </summary>
        public void SetDefaults()
        {
            FirebaseRemote.SetDefaults(new Dictionary<string, object>
            {
                { "IsAdsEnabled", m_IsAdsEnabledDefault },
                { "MaxContinueAmount", m_MaxContinueAmountDefault }
            });
        }

        /// <summary>
        /// Fetches and activates the remote values, cached for FetchTimeSpanHours; i_OnFetched runs
        /// on a worker thread.
        /// </summary>
        public void Fetch(Action<bool> i_OnFetched)
        {
            FirebaseRemote.FetchAndActivate(TimeSpan.FromHours(FetchTimeSpanHours), i_OnFetched);
        }

        private static T getValue<T>(string i_Key, T i_DefaultValue)
        {
            object value = FirebaseRemote.GetValue(i_Key);
            return value == null ? i_DefaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
