/*
 * Draws a small IMGUI panel, also in edit mode, whose button requests an offer through DailyOffer
 * and shows the returned item, discount, offer length and elapsed time.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class DailyOfferTester : MonoBehaviour {

	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;

	public int boxPosX = 310;
	public int boxPosY = 390;
	private bool waitingData;
	private string offerLen;
	private string discount;
	private string itemId;

	void OnGUI() {
		// All controls below use coordinates relative to this 300x210 group placed at boxPosX,
		// boxPosY.
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 300, 210));
		GUI.Box(new Rect(0, 0, 300, 210), "");
		
		GUI.Label(new Rect(10, 10, 280, 22), "Get Daily Offer");
		GUI.Label(new Rect(10, 40, 280, 22), string.Format("Item: {0}", itemId));
		GUI.Label(new Rect(10, 62, 280, 22), string.Format("Discount: {0}", discount));
		GUI.Label(new Rect(10, 84, 280, 22), string.Format("Offer Len: {0}", offerLen));
		GUI.Label(new Rect(10, 106, 280, 22), string.Format("Operation time: {0} seconds", operationTimeLen.TotalSeconds));
		
		if (GUI.Button(new Rect(10, 130, 280, 60), "Get Offer")) {
			waitingData = true;
			startOperationTime = DateTime.Now;
			offerLen = string.Empty;
			discount = string.Empty;
			itemId = string.Empty;
			
			// Passes Saturday as the day of week; the date DateUtil returns is the one the offer
			// is queried for.
			DateTime nextMondayDate = DateUtil.GetNextDateOfDayOfWeek(DateTime.Now, DayOfWeek.Saturday);
			
			// Requires DailyOffer.Instance to have been set by the Awake of a DailyOffer in the
			// scene.
			DailyOffer.Instance.GetOfferByDate(nextMondayDate, onDailyOfferRes);
		}
		
		GUI.EndGroup();
		
		if (waitingData) {
			// Drawn outside the group, so the bar spans the bottom of the screen.
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
		
	}
	
	private void onDailyOfferRes(bool res, DailyOfferInfo doi) {
		waitingData = false;
		
		if (res) {
			itemId = doi.itemId.ToString();
			offerLen = doi.offerLength.ToString();
			discount = doi.discount.ToString();
			
			Debug.Log(string.Format("item: {0} offerLen: {1} discount: {2}", itemId, offerLen, discount));
		} else {
			itemId = "<err>";
			offerLen = string.Empty;
			discount = string.Empty;
		}
		
		// Elapsed wall-clock time from the button press to this callback, shown in seconds on the
		// next OnGUI.
		operationTimeLen = DateTime.Now - startOperationTime;
	}

}
