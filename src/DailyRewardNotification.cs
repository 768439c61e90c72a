using System;
using UnityEngine;
using SimpleJSON;

public class DailyRewardNotification
{
	private const string dailyRewardText = "Your daily reward is almost expired! Come and get your free skullies!";
	
	public DailyRewardNotification()
	{
		
	}
	
	public static void VerifyDailyRewardNotification()
	{
		// Acts only at exactly three consecutive days, and only if no reward notification exists
		// yet, so it is never scheduled twice.
		if ((ConfigParams.Instance.ConsecutiveDays == 3)) {
			if ((!existDailyRewardNotification())) {
				scheduleDailyRewardNotification();
			}
		} else {
		}
	}
	
	private static bool existDailyRewardNotification()
	{
		if ((Application.platform == RuntimePlatform.Android)) {
		}
		foreach (LocalNotification notification in NotificationServices.scheduledLocalNotifications) {
			if (notification.alertBody == dailyRewardText) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The streak is lost once a whole calendar day passes without a reward, so the reminder comes on
	/// the evening of tomorrow, the last day that still keeps it.
	/// </summary>
	private static void scheduleDailyRewardNotification()
	{
		LocalNotification notification = new LocalNotification();
		notification.fireDate = DateTime.Today.AddDays(1).AddHours(20);
		notification.alertBody = dailyRewardText;
		NotificationServices.ScheduleLocalNotification(notification);
	}
	
}
