/*
 * Schedules re-engagement reminders. Each verify cancels every scheduled notification whose body
 * is one of the phrases. It then schedules one per day, from minDayCount to maxDayCount days
 * ahead.
 */
using System;
using UnityEngine;

public class EngagementPhrasesNotification {
	
	
	// Notification manager config
	private const int minDayCount = 3;
	private const int maxDayCount = 6;
	
	private static readonly string[] phrases = {
		"Fred misses the slopes. Come back and ski!",
		"Grimmy is waiting at the top of the hill. Can you outrun him again?",
		"Fresh snow has fallen! Come back for another run.",
		"Your best score is waiting to be beaten!"
	};
	
	public EngagementPhrasesNotification()
	{
		
	}
	
	public static void VerifyEngagementPhrasesNotification()
	{
		clearEngagementPhrasesNotifications();
		scheduleEngagementPhrasesNotification();
	}
	
	private static void clearEngagementPhrasesNotifications()
	{
		foreach (LocalNotification notification in NotificationServices.scheduledLocalNotifications) {
			// Bodies are compared by value, so only notifications whose text exactly equals a
			// phrase are cancelled.
			if (Array.IndexOf(phrases, notification.alertBody) >= 0) {
				NotificationServices.CancelLocalNotification(notification);
			}
		}
	}
		
	
	/// <summary>
	/// One phrase a day, from minDayCount to maxDayCount days after now; playing again clears and
	/// moves them on.
	/// </summary>
	private static void scheduleEngagementPhrasesNotification()
	{
		for (int day = minDayCount; day <= maxDayCount; day++) {
			LocalNotification notification = new LocalNotification();
			notification.fireDate = DateTime.Now.AddDays(day);
			// Days 3 to 6 map to indexes 0 to 3. The modulo wraps if the day span exceeds the
			// phrase count: day 7 would reuse index 0.
			notification.alertBody = phrases[(day - minDayCount) % phrases.Length];
			NotificationServices.ScheduleLocalNotification(notification);
		}
	}
}
