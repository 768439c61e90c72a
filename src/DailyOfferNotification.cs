using System;
using UnityEngine;
using SimpleJSON;

public class DailyOfferNotification
{	
	public DailyOfferNotification()
	{
	}

	/// <summary>
	/// Always returns false, so every NotificationManager retry schedules another one two seconds
	/// later.
	/// </summary>
	public static bool VerifyDailyOfferNotification()
	{
		return false;
	}
	
	private static bool existNotificationForNextSaturday( DateTime nextSaturday )
	{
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
			}
			else 
			{
				Debug.LogError(string.Format("Cannot find the item: {0}", doi.itemId));
			}
		}
	}
}
