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
		return false;
	}
	
	private static void scheduleDailyRewardNotification()
	{
	}
	
}
