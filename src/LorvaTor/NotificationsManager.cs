/*
 * Schedules local notifications through an Android platform object that Init creates, behind the
 * IsEnabled switch. Schedule calls Init on demand, so callers need not call it first, and it
 * returns -1 when disabled. Cancel and CancelAll act only once a platform exists. ScheduleGift
 * clears everything pending and queues three reminders at growing delays. NotificationsManager
 * adds nothing beyond the base.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using LorvaTor;

public class NotificationsManager : NotificationsManagerBase
{
    public override void OnInit_AppLaunch()
    {
        base.OnInit_AppLaunch();
    }
}

namespace LorvaTor
{
	public class NotificationsManagerBase : LifeCycleAttacher, INotification, IInitializationEvents
	{
		public bool IsEnabled = false;

        private bool m_IsInit;

        private NotificationPlatform NotificationPlatform;

        protected override int GetExecutionOrder()
        {
            return -500;
        }

        public virtual void Init()
        {
            if (!IsEnabled)
            {
                Debug.LogError(name + "-Init() Notifications are disabled");
                return;
            }

            NotificationPlatform = new NotificationAndroid();
            
            NotificationPlatform.Init();

            m_IsInit = true;

            Debug.Log(name + "-Init() Notifications are Initialized");
        }

        public virtual int Schedule(float i_Delay,
            string i_Title,
            string i_Body,
            Color smallIconColor,
            string LargeIcon = "",
            NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            if (!IsEnabled)
            {
                Debug.LogError(name + "-Schedule() Notifications are disabled");

                // -1 means nothing was scheduled; otherwise the platform supplies the id.
                return -1;
            }

            if (!m_IsInit)
            {
                Debug.LogError(name + "-Schedule() Notifications Initialized");

                Init();
            }

            return NotificationPlatform.Schedule(i_Delay, i_Title, i_Body, smallIconColor, LargeIcon, smallIcon);
        }

		public virtual void Cancel(int i_ID)
		{
			// Before a successful Init the platform is null, so this only logs.
			if(NotificationPlatform != null)
				NotificationPlatform.Cancel(i_ID);
			else
				Debug.LogError("Can't cancel notification. Notification platform is null (probably disabled)");
		}

		public virtual void CancelAll()
		{
			if (NotificationPlatform != null)
				NotificationPlatform.CancelAll();
			else
				Debug.LogError("Can't cancel all notifications. Notification platform is null (probably disabled)");
		}

        public virtual void OnInit_AppLaunch()
        {
            
        }

        public virtual void OnInit_Init()
        {

        }

        public virtual void ScheduleGift(float i_Delay )
        {
            // Clearing first means a new gift cycle replaces the earlier reminders instead of
            // adding to them.
            CancelAll();
            Schedule(i_Delay, "It's Gift Time", "Time to get your gift!", Color.blue,"",NotificationIcon.Bell);
            // The offsets are added to i_Delay, so GiftBase's default 60.25 gives reminders at
            // 60.25, 780.25 and 2940.25.
            Schedule(i_Delay + 720, "Let's get to the #1 Rank!", "Time to show off your skills!", Color.blue, "", NotificationIcon.Bell);
            Schedule(i_Delay + 2880, "Rank #1", "Not yet? time to play!", Color.blue, "", NotificationIcon.Bell);
  
        }
    }
}
