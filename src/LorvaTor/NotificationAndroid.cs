/*
 * Forwards each NotificationPlatform call to the plug-in's static NotificationManager, converting
 * only the delay from minutes to a TimeSpan.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Android notifications through the Simple Android Notifications plug-in.
    /// </summary>
    public class NotificationAndroid : NotificationPlatform
    {
        /// <summary>
        /// The plug-in needs no start-up.
        /// </summary>
        public override void Init()
        {
        }

        public override int Schedule(float i_DelayMinutes, string i_Title, string i_Body, Color i_SmallIconColor, string i_LargeIcon, NotificationIcon i_SmallIcon)
        {
            // The plug-in takes the small icon before the large one. A delay of 90 becomes one
            // hour thirty minutes.
            return NotificationManager.Send(TimeSpan.FromMinutes(i_DelayMinutes), i_Title, i_Body, i_SmallIconColor, i_SmallIcon, i_LargeIcon);
        }

        public override void Cancel(int i_Id)
        {
            NotificationManager.Cancel(i_Id);
        }

        public override void CancelAll()
        {
            NotificationManager.CancelAll();
        }
    }
}
