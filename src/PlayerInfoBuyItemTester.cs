/*
 * An IMGUI panel for issuing item purchases and virtual-currency purchases through
 * PlayerInfoManager from the same three fields. Both buttons read the device id, item id and
 * price. They differ in how the price is parsed and which manager method they call. waitingData
 * drives a "Waiting..." bar until the shared callback fires.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PlayerInfoBuyItemTester : MonoBehaviour {

	public int boxPosX;
	public int boxPosY;
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	private bool waitingData;
	
	private string resultOp = "";
	
	private string devId = "";
	private string itemId = "";
	private string price = "";

	void OnGUI()
	{
        GUI.BeginGroup(new Rect(boxPosX, boxPosY, 320, 280));
        GUI.Box(new Rect(  0,   0, 320, 280), "");

		GUI.Label(new Rect(10,  10, 280, 22), "Buy Item and Virtual Currency");

		int curY = 30;
		GUI.Label(new Rect(10, curY, 290, 22), "Dev Id");
		curY += 22;
		devId = GUI.TextField(new Rect(10, curY, 290, 22), devId);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Item Id / Virtual Currency Id");
		curY += 22;
		itemId = GUI.TextField(new Rect(10, curY, 290, 22), itemId);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Price");
		curY += 22;
		price = GUI.TextField(new Rect(10, curY, 290, 22), price);
		curY += 22;
		// The three label/field pairs take curY from 30 to 162, and this gap puts the buttons at
		// 184 and 228, both ending inside the 280-high box.
		curY += 22;
		
		if (GUI.Button(new Rect(10, curY, 285, 40), "Buy Item"))
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			
			// Empty text becomes 0. Any other text goes through Convert.ToInt32, which throws
			// FormatException for non-numeric input, so the price must be a whole number here.
			PlayerInfoManager.Instance.AddItemBuyInfo(devId, itemId == String.Empty ? 0 : Convert.ToInt32(itemId), price == String.Empty ? 0 : Convert.ToInt32(price), new BlackLordRes(onPlayerInfoRes));
		}
		// The 44-pixel offset stacks this button 4 pixels below the 40-high button above.
		if (GUI.Button(new Rect(10, curY + 44, 285, 40), "Buy Virtual Currency"))
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			
			// Here the price is parsed as a float, so "1.5" is accepted; the command later
			// converts it to cents.
			PlayerInfoManager.Instance.AddVirtualCurrencyBuyInfo(devId, itemId == String.Empty ? 0 : Convert.ToInt32(itemId), price == String.Empty ? 0 : Convert.ToSingle(price), new BlackLordRes(onPlayerInfoRes));
		}
		
		GUI.EndGroup();
		if (waitingData)
		{
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
	}
	
	private void onPlayerInfoRes(bool res, string str)
	{
		waitingData = false;
	}
}
