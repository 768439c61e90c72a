/*
 * Sends one use-item request to a remote JSON endpoint and reports the parsed reply through a
 * callback. Update must be called each frame to poll for completion.
 */
using UnityEngine;
using System.Collections;

public class KonUseItem
{
	public static string CMD_URL = "http://www.kongregate.com/api/use_item.json";
	/// <summary>
	/// Shared static state allows one request at a time, and a new UseItem call replaces a pending
	/// one.
	/// </summary>
	private static WWW www;
	private static bool waiting = false;
	private static float accumTime;
	private static OnKonCmdRes beRes;
	
	public static void UseItem(string apiKey,
							   string authToken,
	                           int userId,
	                           int itemId,
	                           OnKonCmdRes cbfn)
	{
		KonUseItem.beRes = cbfn;
		
		www = new WWW( string.Format("{0}?api_key={1}&game_auth_token={2}&user_id={3}&id={4}", CMD_URL, apiKey, authToken, userId, itemId) );
		waiting = true;
		accumTime = 0.0f;
	}
	
	public static void Update()
	{
		if(waiting)
		{
			if(www.isDone)
			{
				waiting = false;
				
				if (www.error == null)
				{
					// The reply is decoded as ASCII and parsed into a Hashtable. An error or
					// undecodable text reports failure with null.
					string txt = StringUtil.ASCIIGetString(www.bytes);
					if (txt != null)
					{
						Debug.Log(string.Format("txt: {0}", txt));
						System.Collections.Hashtable ht = MiniJsonExtensions.hashtableFromJson(txt);
						
						beRes(true, ht);
					}
					else
					{
						beRes(false, null);
					}
				}
				else
				{
					beRes(false, null);
				}
			}
			else
			{
				accumTime += Time.deltaTime;
				// After more than 10 seconds of summed frame time the request is abandoned and
				// reported as failed.
				if(accumTime > 10)
				{
					Debug.Log("Timeout");
					waiting = false;
					beRes(false, null);
				}
			}
		}
	}
}
