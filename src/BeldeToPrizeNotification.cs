/*
 * Keeps a single reward reminder for the current Mob Challenge. The verify call cancels any
 * scheduled notification whose body matches the reward text, then schedules one for when
 * mobCurrent ends. The clear is public, so it can also be called on its own.
 */
using System;
using UnityEngine;

public class BeldeToPrizeNotification {
	
	private const string beldeToAlterBody = "Come back and collect your Challenge Reward!";
	
	public BeldeToPrizeNotification()
	{
		
	}
	
	public static void VerifiyBeldeToChallengePrizeNotification()
	{
		ClearBeldeToChallengePrizeNotification();		
		scheduleBeldeToChallengePrizeNotification();
	}
	
	public static void ClearBeldeToChallengePrizeNotification()
	{
		foreach (LocalNotification notification in NotificationServices.scheduledLocalNotifications)
		{
			if (notification.alertBody == beldeToAlterBody)
			{
				NotificationServices.CancelLocalNotification(notification);
			}
		}
	}
	
	private static void scheduleBeldeToChallengePrizeNotification()
	{
		// A missing StartupInfo or mobCurrent only logs, because the earlier clear has already
		// removed any old reminder.
		if (!((StartupInfoManager.StartupInfo != null) && (StartupInfoManager.StartupInfo.mobCurrent != null))) 
		{
			Debug.LogWarning(string.Format("[NotificationManager] BeldeToChallengePrize. StartupInfo.Instance is null.", ""));
		}
		// The reward can be collected once the current challenge has ended.
		else if (!StartupInfoManager.StartupInfo.mobCurrent.Ended)
		{
			LocalNotification notification = new LocalNotification();
			// The fire time is relative to now: with 90 minutes remaining, the reminder fires 90
			// minutes from this call.
			notification.fireDate = DateTime.Now + StartupInfoManager.StartupInfo.mobCurrent.RemainingTime;
			notification.alertBody = beldeToAlterBody;
			NotificationServices.ScheduleLocalNotification(notification);
		}
	}
}
