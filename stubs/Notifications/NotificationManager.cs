// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): keeps the scheduled notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    /// <summary>A scheduled notification, as it was sent.</summary>
    public record PendingNotification(int Id, TimeSpan Delay, string Title, string Message, Color SmallIconColor,
        NotificationIcon SmallIcon, string LargeIcon);

    public static class NotificationManager
    {
        public static readonly List<PendingNotification> Pending = new List<PendingNotification>();
        private static int s_LastId;

        static NotificationManager()
        {
            EngineHost.Resetting += () =>
            {
                Pending.Clear();
                s_LastId = 0;
            };
        }

        /// <summary>Schedules a notification; returns its new id.</summary>
        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor,
            NotificationIcon smallIcon, string largeIcon)
        {
            // Only records the notification in Pending, so nothing reaches the device, unlike the
            // plug-in, which schedules a real Android notification.
            Pending.Add(new PendingNotification(++s_LastId, delay, title, message, smallIconColor, smallIcon, largeIcon));
            return s_LastId;
        }

        public static void Cancel(int id)
        {
            Pending.RemoveAll(notification => notification.Id == id);
        }

        public static void CancelAll()
        {
            Pending.Clear();
        }
    }
}
