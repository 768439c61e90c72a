/*
 * Animates a number in a GUI3DText from a start value up to a target over Timer seconds, then
 * fires OnFinalValueReachedEvent and disables itself. Callers set the target with SetValue and
 * then enable the component so Update runs. SetFinalValue jumps straight to the end and fires the
 * same event.
 */
using UnityEngine;

public class ValueCounterGUI : MonoBehaviour
{
	public float Timer = 2;
	
	public delegate void OnFinalValueReached(ValueCounterGUI counter);
	public OnFinalValueReached OnFinalValueReachedEvent;
	
	private float val;
	private float interpolation;
	private float counter;
	private float lastCounter;
	
	private GUI3DText text;
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		if (text == null)
			text = GetComponent<GUI3DText>();
		
		text.Text = StringUtil.FormatNumbers((int)counter);
	}
	
	public void SetFinalValue()
	{
		counter = (float)val;
		text.Text = StringUtil.FormatNumbers((int)counter);
		if (OnFinalValueReachedEvent != null)
			OnFinalValueReachedEvent(this);

		this.enabled = false;
	}
	
	public void SetValue(float val)
	{
		this.val = (float)val;
		// This overload counts up from 0: a target of 1000 with Timer 2 rises 500 per second.
		this.interpolation = (float)val / Timer;
		this.counter = 0;
	}

	public void SetValue(float fromVal, float toVal)
	{
		this.val = (float)toVal;
		this.interpolation = (float)(toVal - fromVal) / Timer;
		
		if (text == null)
			text = GetComponent<GUI3DText>();
		
		text.Text = StringUtil.FormatNumbers((int)counter);
		counter = (float)fromVal;
	}
	
	void Update()
	{
		counter += this.interpolation * MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime; 
		
		// A target at or below the start is reached on the first Update.
		if (counter >= val)
		{
			counter = (float)val;
			if (OnFinalValueReachedEvent != null)
				OnFinalValueReachedEvent(this);
			
			this.enabled = false;
		}
		
		// The text is reformatted only when the shown value changes.
		if (lastCounter != counter)
		{
			text.Text = StringUtil.FormatNumbers((int)counter);
			lastCounter = counter;
		}
	}
}
