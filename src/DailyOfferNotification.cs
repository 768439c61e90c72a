using System;
using UnityEngine;
using SimpleJSON;

public class DailyOfferNotification
{	
	public DailyOfferNotification()
	{
	}

	/// <summary>
	/// True when next Saturday's offer notification exists or its offer was asked for. False means the
	/// offer can't be asked for yet, so NotificationManager tries again two seconds later.
	/// </summary>
	public static bool VerifyDailyOfferNotification()
	{
		DateTime nextSaturday = DateUtil.GetNextDateOfDayOfWeek(DateTime.Now, DayOfWeek.Saturday);
		if (existNotificationForNextSaturday(nextSaturday))
		{
			return true;
		}
		return scheduleNotificationForNextSaturday(nextSaturday);
	}
	
	private static bool existNotificationForNextSaturday( DateTime nextSaturday )
	{
		foreach (LocalNotification notification in NotificationServices.scheduledLocalNotifications)
		{
			if (notification.userInfo.Contains("DailyOffer") && notification.fireDate.Date == nextSaturday.Date)
			{
				return true;
			}
		}
		return false;
	}
	
	private static bool scheduleNotificationForNextSaturday( DateTime nextSaturday )
	{
		// In the editor the offer is requested even when CanQueryOffer is false. true means only
		// that the request was sent.
		if ((DailyOffer.Instance.CanQueryOffer())|| (Application.isEditor)) 
		{
			// Get Offert from Backend
            DailyOffer.Instance.GetOfferByDate(nextSaturday, onDailyOfferRes );
				
			return true;
		}
		else 
		{
			return false;
		}
	}
	
	/// <summary>
	/// doi is read only when res is true. An item id the shop does not know is logged as an error.
	/// </summary>
	private static void onDailyOfferRes(bool res, DailyOfferInfo doi) 
	{
		if (res) 
		{
			// Get Item info from Shop
			ItemInfo i = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem( doi.itemId );
			if (i != null) 
			{
				if ( Application.platform != RuntimePlatform.Android && Application.isEditor ) 
				{
				}
				// The offer is announced on the morning of its day.
				LocalNotification notification = new LocalNotification();
				notification.fireDate = doi.date.Date.AddHours(10);
				notification.alertBody = string.Format("Daily offer: {0} with a {1}% discount!", i.Name, doi.discount);
				notification.userInfo["DailyOffer"] = doi.itemId;
				NotificationServices.ScheduleLocalNotification(notification);
			}
			else 
			{
				Debug.LogError(string.Format("Cannot find the item: {0}", doi.itemId));
			}
		}
	}
}
