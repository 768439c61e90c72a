using UnityEngine;

public class EngagementPhrasesNotification {
	
	
	// Notification manager config
	private const int minDayCount = 3;
	private const int maxDayCount = 6;
	
	public EngagementPhrasesNotification()
	{
		
	}
	
	/// <summary>
	/// Clearing runs first so scheduling always starts from an empty set.
	/// </summary>
	public static void VerifyEngagementPhrasesNotification()
	{
		clearEngagementPhrasesNotifications();
		scheduleEngagementPhrasesNotification();
	}
	
	private static void clearEngagementPhrasesNotifications()
	{
	}
		
	
	private static void scheduleEngagementPhrasesNotification()
	{
	}
}
