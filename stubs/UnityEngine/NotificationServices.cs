// Stand-in for Unity's NotificationServices (local notifications): the device's list of scheduled notifications, kept
// in memory. A notification whose fire date has passed counts as delivered (localNotifications) until cleared.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class NotificationServices
	{
		private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();
		private static readonly List<LocalNotification> delivered = new List<LocalNotification>();

		private static void Deliver()
		{
			DateTime now = DateTime.Now;
			for (int i = 0; i < scheduled.Count; i++)
			{
				if (scheduled[i].fireDate <= now)
				{
					delivered.Add(scheduled[i]);
					scheduled.RemoveAt(i--);
				}
			}
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
			Deliver();
		}

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { Deliver(); return scheduled.ToArray(); }
		}

		public static LocalNotification[] localNotifications
		{
			get { Deliver(); return delivered.ToArray(); }
		}

		public static int localNotificationCount
		{
			get { Deliver(); return delivered.Count; }
		}

		public static void CancelLocalNotification(LocalNotification notification)
		{
			scheduled.Remove(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}

		/// <summary>Discards the delivered notifications.</summary>
		public static void ClearLocalNotifications()
		{
			Deliver();
			delivered.Clear();
		}
	}
}
