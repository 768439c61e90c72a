/*
 * On enable, shows the avatar's collected bucks on the required ValueCounterGUI, falling back to
 * TestValue when no avatar flags exist, and starts the count.
 */
using UnityEngine;

[RequireComponent(typeof(ValueCounterGUI))]
public class BucksCounter : MonoBehaviour
{
	public ValueCounterGUI ValueCounter;
	public float TestValue = 1000;
	
	void OnEnable()
	{
		if (ValueCounter == null)
			ValueCounter = GetComponent<ValueCounterGUI>();
				
		float val = TestValue;
		if (CharHelper.GetAvatarFlags() != null)
		{
			val = CharHelper.GetAvatarFlags().collectedBucks;
		}
		
		ValueCounter.SetValue(val);
		this.ValueCounter.enabled = true;
	}
}
