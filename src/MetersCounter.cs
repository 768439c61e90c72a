/*
 * On enable, adds the shop's hat bonus to the run score, saves the score, shows the bonus as a
 * percentage and animates the counter up to the boosted total.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ValueCounterGUI))]
public class MetersCounter : MonoBehaviour
{
	public ValueCounterGUI ValueCounter;
	public GUI3DText AddPoints;
	public int TestValue = 1000;

	void OnEnable()
	{
		if (ValueCounter == null) 
			ValueCounter = GetComponent<ValueCounterGUI>();

		int totalValue = TestValue;
		int addedValue = 0;
		
		float hat = MonoBehaviorSingletonCreate<Shop>.Instance.GetHatPointsAddition();
		float hatPer = hat * 100.0f;
						
		// The bonus rounds up: a score of 1234 with a hat value of 0.1 gives ceil(123.4) = 124
		// added points, shown as "+10%".
		addedValue = (int)Math.Ceiling(CharHelper.GetAvatar().score.Score * hat);
		totalValue = CharHelper.GetAvatar().score.Score;
		
		CharHelper.GetAvatar().flags.score += addedValue;
		AddPoints.Text = string.Intern("+" + hatPer + "%");

		CharHelper.GetAvatar().score.SaveScore();
		ValueCounter.SetValue(totalValue + addedValue);
		this.ValueCounter.enabled = true;
	}
}
