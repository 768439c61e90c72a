/*
 * Refreshes local notifications when the app starts, pauses and resumes. On start and on resume it
 * discards delivered notifications, checks next Saturday's offer and reschedules the engagement
 * phrases. On pause it schedules the daily reward, challenge and prize reminders. A failed offer
 * check is retried by name through Invoke until it succeeds.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
	private const float WAIT_BETWEEN_CALLS = 2f;
	

	void Awake()
	{
		// Kept across scene loads so the pause handlers keep running.
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start()
	{
		onFocus();
	}
	
	void OnApplicationPause(bool pause)
	{		
		if (pause)
		{
			onLostFocus();
		}
		else
		{
			onFocus();
		}
	}
	
	void onFocus()
	{
		Clear();
		
		if (!DailyOfferNotification.VerifyDailyOfferNotification())
		{
			Invoke("retryDailyOfferCheck", WAIT_BETWEEN_CALLS);
		}
		
		EngagementPhrasesNotification.VerifyEngagementPhrasesNotification();
	}
	
	void onLostFocus()
	{
		DailyRewardNotification.VerifyDailyRewardNotification();
		BeldeToNotification.VerifiyBeldeToChallengeNotification();		
		BeldeToPrizeNotification.VerifiyBeldeToChallengePrizeNotification();
	}
	
	/// <summary>
	/// Discards the notifications already delivered; the scheduled ones stay.
	/// </summary>
	public static void Clear()
	{
		NotificationServices.ClearLocalNotifications();
	}
	
	private void retryDailyOfferCheck()
	{
		if (!DailyOfferNotification.VerifyDailyOfferNotification())
		{
			Invoke("retryDailyOfferCheck", WAIT_BETWEEN_CALLS);
		}
	}
}
