// Stand-in for the Lihui Android billing plug-in (the China build's store): init, buying a product, and whether one was
// bought. The plug-in answers a purchase the way the native side does, by a message to the named callback object
// (LihuiInAppAndroidManager) on a later frame: "true" when paid, "false" when not. Here no one pays: every purchase is
// answered "false", unless a test's own call (PayForNextPurchase) has the player pay for that product.
using System.Collections.Generic;
using UnityEngine;

public static class LihuiInAppAndroid
{
	private static readonly HashSet<string> paying = new HashSet<string>();
	private static readonly HashSet<string> purchased = new HashSet<string>();

	/// <summary>Stand-in only: the player pays for the next purchase of this product (for a test).</summary>
	public static void PayForNextPurchase(string productId)
	{
		paying.Add(productId);
	}

	public static void LihuiInAppInit()
	{
	}

	public static void LihuiInAppBuyItem(string productId, string callbackObject)
	{
		bool paid = paying.Remove(productId);
		if (paid)
		{
			purchased.Add(productId);
		}
		GameObject receiver = GameObject.Find(callbackObject);
		LihuiInAppAndroidManager manager = receiver != null ? receiver.GetComponent<LihuiInAppAndroidManager>() : null;
		if (manager == null)
		{
			Debug.LogWarning("LihuiInAppAndroid. No callback object " + callbackObject);
			return;
		}
		manager.Post(paid ? "true" : "false");
	}

	public static bool LihuiIsItemPurchased(string productId)
	{
		return purchased.Contains(productId);
	}
}
