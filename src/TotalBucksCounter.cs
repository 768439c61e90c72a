/*
 * Counts total hard cash up from its value before this run's bucks to its current value.
 */
using UnityEngine;

[RequireComponent(typeof(ValueCounterGUI))]
public class TotalBucksCounter : MonoBehaviour
{
	public ValueCounterGUI ValueCounter;
	public float TestValue = 1000;
	
	void OnEnable()
	{
		if (ValueCounter == null)
			ValueCounter = GetComponent<ValueCounterGUI>();
		
		float oldVal = TestValue - 500;
		float newVal = TestValue;
		if (GameDataBase<GameData>.Instance != null)
		{
			newVal = GameDataBase<GameData>.Instance.PlayerHardCash;
		}
		if (CharHelper.GetAvatarFlags() != null)
		{
			// With 50 hard cash and 5 collected bucks, the counter runs from 45 to 50.
			oldVal = (newVal - CharHelper.GetAvatarFlags().collectedBucks);
		}
		
		ValueCounter.SetValue(oldVal, newVal);
		this.ValueCounter.enabled = true;
	}
}
