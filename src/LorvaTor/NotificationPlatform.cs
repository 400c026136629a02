using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Local notifications of one platform.
    /// </summary>
    public abstract class NotificationPlatform
    {
        public abstract void Init();

        /// <summary>
        /// Schedules a notification i_DelayMinutes from now and returns its id.
        /// </summary>
        public abstract int Schedule(float i_DelayMinutes, string i_Title, string i_Body, Color i_SmallIconColor, string i_LargeIcon, NotificationIcon i_SmallIcon);

        public abstract void Cancel(int i_Id);

        public abstract void CancelAll();
    }
}
