/*
 * Counts total soft cash up to the current balance plus this run's coin bonus, starting from that
 * total minus the collected coins.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ValueCounterGUI))]
public class TotalSkulliesCounter : MonoBehaviour
{
	public ValueCounterGUI ValueCounter;
	public float TestValue = 1000;
	
	void OnEnable()
	{
		if (ValueCounter == null)
			ValueCounter = GetComponent<ValueCounterGUI>();
		
		float oldVal = TestValue - 500;
		float newVal = TestValue;

		int addedValue = 0;
		float sc = MonoBehaviorSingletonCreate<Shop>.Instance.GetSoftCashAddition();
		if (CharHelper.GetAvatarFlags() != null)
			addedValue = (int)Math.Ceiling(CharHelper.GetAvatarFlags().collectedCoins * sc);
		
		if (GameDataBase<GameData>.Instance != null)
		{
			newVal = (float)GameDataBase<GameData>.Instance.PlayerSoftCash + addedValue;
		}
		
		if (CharHelper.GetAvatarFlags() != null)
		{
			// With 1000 soft cash, 250 coins and a bonus of 0.05, the added value is 13, so the
			// counter runs from 763 to 1013.
			oldVal = (newVal - CharHelper.GetAvatarFlags().collectedCoins);
		}
		
		ValueCounter.SetValue(oldVal, newVal);
		this.ValueCounter.enabled = true;
	}
}
