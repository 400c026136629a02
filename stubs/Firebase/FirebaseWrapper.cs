// Stand-in for Firebase behind our FirebaseWrapper (app start-up and Remote Config): a server whose values a run or test sets.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace FirebaseWrapper
{
    public static class FirebaseApp
    {
        /// <summary>Checks the app's dependencies on a worker thread, then calls back (on that thread) with true.</summary>
        public static void CheckDependencies(Action<bool> i_OnChecked)
        {
            Task.Run(() => i_OnChecked(true));
        }
    }

    /// <summary>Remote Config: activated server values over local defaults. Thread-safe.</summary>
    public static class FirebaseRemote
    {
        /// <summary>What a run or test puts on the "server"; lock it when writing while a fetch may run.</summary>
        public static readonly Dictionary<string, object> ServerValues = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> s_Defaults = new Dictionary<string, object>();
        private static Dictionary<string, object> s_Fetched = new Dictionary<string, object>();
        private static Dictionary<string, object> s_Activated = new Dictionary<string, object>();
        private static DateTime? s_LastFetch;

        static FirebaseRemote()
        {
            EngineHost.Resetting += () =>
            {
                lock (ServerValues)
                {
                    ServerValues.Clear();
                    s_Defaults.Clear();
                    s_Fetched = new Dictionary<string, object>();
                    s_Activated = new Dictionary<string, object>();
                    s_LastFetch = null;
                }
            };
        }

        public static void SetDefaults(IDictionary<string, object> i_Defaults)
        {
            lock (ServerValues)
            {
                s_Defaults.Clear();
                foreach (KeyValuePair<string, object> pair in i_Defaults)
                {
                    s_Defaults[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>On a worker thread: fetches ServerValues unless the last fetch is younger than
        /// i_CacheExpiration, activates them, then calls back on that thread with true.</summary>
        public static void FetchAndActivate(TimeSpan i_CacheExpiration, Action<bool> i_OnDone)
        {
            Task.Run(() =>
            {
                lock (ServerValues)
                {
                    if (s_LastFetch == null || DateTime.UtcNow - s_LastFetch.Value >= i_CacheExpiration)
                    {
                        s_Fetched = new Dictionary<string, object>(ServerValues);
                        s_LastFetch = DateTime.UtcNow;
                    }
                    s_Activated = new Dictionary<string, object>(s_Fetched);
                }
                i_OnDone(true);
            });
        }

        /// <summary>The activated value, else the default, else null.</summary>
        public static object GetValue(string i_Key)
        {
            lock (ServerValues)
            {
                if (s_Activated.TryGetValue(i_Key, out object value) || s_Defaults.TryGetValue(i_Key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
