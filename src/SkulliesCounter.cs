/*
 * Animates the coins collected this run and adds the shop's soft-cash bonus on those coins to the
 * player's soft cash.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ValueCounterGUI))]
public class SkulliesCounter : MonoBehaviour
{
	public ValueCounterGUI ValueCounter;
	public GUI3DText AddValue;
	public int TestValue = 1000;
	
	void OnEnable()
	{
		if (ValueCounter == null)
			ValueCounter = GetComponent<ValueCounterGUI>();
	
		int totalValue = TestValue;
		int addedValue = 0;

		float sc = MonoBehaviorSingletonCreate<Shop>.Instance.GetSoftCashAddition();
		float scPer = sc * 100.0f;
		
		if (CharHelper.GetAvatarFlags() != null)
		{
			totalValue = CharHelper.GetAvatarFlags().collectedCoins;
			// The bonus rounds up: 250 coins at 0.05 gives ceil(12.5) = 13, while the counter
			// shows only the 250.
			addedValue = (int)Math.Ceiling(CharHelper.GetAvatarFlags().collectedCoins * sc);
		}
		
		AddValue.Text = string.Intern("+" + scPer + "%");
		ValueCounter.SetValue(totalValue);
		this.ValueCounter.enabled = true;
		
		GameDataBase<GameData>.Instance.PlayerSoftCash += addedValue;
	}
}
