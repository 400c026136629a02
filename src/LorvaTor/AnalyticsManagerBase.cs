using System;
using FirebaseWrapper;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Sends analytics events to the Google Analytics component on the same object, and tells
    /// OnFirebaseInitializedEvent listeners when Firebase is ready at app launch.
    /// </summary>
    [RequireComponent(typeof(GoogleAnalyticsV4))]
    public class AnalyticsManagerBase : LifeCycleAttacher, IInitializationEvents
    {
        /// <summary>
        /// Raised on the main thread, once Firebase reports its dependencies ready.
        /// </summary>
        public static event Action OnFirebaseInitializedEvent;

        /// <summary>
        /// Same order as the ExecutionOrder attribute on AnalyticsManager.
        /// </summary>
        protected override int GetExecutionOrder()
        {
            return -1700;
        }

        public void LogEvent(string i_Category, string i_Action, string i_Label = "")
        {
            GetComponent<GoogleAnalyticsV4>().LogEvent(i_Category, i_Action, i_Label, 0);
        }

        /// <summary>
        /// An event in the "Critical" category, also logged as an error.
        /// </summary>
        public void LogEventCritical(string i_Action, string i_Label)
        {
            Debug.LogErrorFormat("{0}-{1}(): {2} {3}", name, nameof(LogEventCritical), i_Action, i_Label);
            LogEvent("Critical", i_Action, i_Label);
        }

        #region IInitializationEvents

        public virtual void OnInit_AppLaunch()
        {
            // Firebase answers on a worker thread.
            FirebaseApp.CheckDependencies(i_IsReady =>
            {
                if (i_IsReady)
                {
                    DoOnMainThread.QueueOnMainThread(() => OnFirebaseInitializedEvent?.Invoke());
                }
            });
        }

        public virtual void OnInit_Init()
        {
        }

        #endregion
    }
}
