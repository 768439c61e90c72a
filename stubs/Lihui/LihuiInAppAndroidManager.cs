// Stand-in for the Lihui billing plug-in's Unity side: the object (named "LihuiInAppAndroidManager") that receives the
// plug-in's purchase answers and raises onInAppPurchaseFinish with them ("true" paid, "false" not paid, anything else
// cancelled). An answer the plug-in posts is delivered on the next frame, as a native message is.
using System;
using System.Collections;
using UnityEngine;

public class LihuiInAppAndroidManager : MonoBehaviour
{
	public static event Action<string> onInAppPurchaseFinish;

	internal void Post(string result)
	{
		StartCoroutine(Deliver(result));
	}

	private IEnumerator Deliver(string result)
	{
		yield return null;
		onInAppPurchaseFinishMessage(result);
	}

	// The plug-in's message.
	private void onInAppPurchaseFinishMessage(string result)
	{
		if (onInAppPurchaseFinish != null)
		{
			onInAppPurchaseFinish(result);
		}
	}
}
