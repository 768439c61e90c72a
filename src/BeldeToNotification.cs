/*
 * Keeps a single local notification for the next Mob Challenge. Every call cancels scheduled
 * notifications whose body equals the challenge text. It then schedules a new one at
 * StartupInfo.nextMobDate if that date lies in the future. Matching is by body text, so changing
 * the constant leaves earlier notifications uncancelled.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class BeldeToNotification
{
	private const string beldeToAlterBody = "There's a new Mob Challenge available!";
	
	public BeldeToNotification()
	{
	
	}
	
	public static void VerifiyBeldeToChallengeNotification()
	{
		clearBeldeToChallengeNotification();		
		scheduleBeldeToChallengeNotification();
	}
	
	private static void clearBeldeToChallengeNotification()
	{
		foreach (LocalNotification notification in NotificationServices.scheduledLocalNotifications)
		{
			if (notification.alertBody == beldeToAlterBody)
			{
				NotificationServices.CancelLocalNotification(notification);
			}
		}
	}
	
	private static void scheduleBeldeToChallengeNotification()
	{
		if (StartupInfoManager.StartupInfo != null)
		{
			// A date equal to or before now only logs a warning, so no notification remains after
			// the clear.
			if (StartupInfoManager.StartupInfo.nextMobDate <= DateTime.Now)
			{
				Debug.LogWarning(string.Format("[NotificationManager] BeldeToChallenge. The nextMobDate ({0}) is minor than now.", StartupInfoManager.StartupInfo.nextMobDate));
			}
			else
			{
				LocalNotification notification = new LocalNotification();
				notification.fireDate = StartupInfoManager.StartupInfo.nextMobDate.ToLocalTime();
				notification.alertBody = beldeToAlterBody;
				NotificationServices.ScheduleLocalNotification(notification);
			}
		}
	}
}
