// Stand-in for the Zallavo Android SDK's sharing call: Weibo sharing. There is no Weibo here: the share is only logged.
using UnityEngine;

public static class Zallavo
{
	public static void weibo()
	{
		Debug.Log("Zallavo. Weibo share");
	}
}
