/*
 * Shows one of two tutorial buttons with a caption and makes it pulse until it is pressed.
 * ShowLeft or ShowRight activates one button, restores its rest scale and starts its blink timer.
 * Update then scales the button by the curve, and a press or Hide stops the pulse. Initialize
 * records the rest scales and hooks the press handlers, which Destroy removes.
 */
using UnityEngine;

public class TutorialButtonsGUI : MonoBehaviorSingletonGUI3D<TutorialButtonsGUI>
{
	public GUI3DTransition transition;
	
	public GUI3DButton leftButton;
	public GUI3DText leftText;
	public GUI3DButton rightButton;
	public GUI3DText rightText;
	public AnimationCurve curve;
	public float blinkTime = 1.0f;
	
	private bool blinkLeft;
	private Vector3 leftScale;
	private float leftBlinkTime;

	private bool blinkRight;
	private Vector3 rightScale;
	private float rightBlinkTime;
	
	#region Initialize

	protected override void Initialize()
	{
		this.leftButton.PressEvent += OnLeftButtonPress;
		this.rightButton.PressEvent += OnRightButtonPress;
		
		// The rest scales are read once here, so blinking always multiplies these values and never
		// compounds on an earlier pulse.
		this.leftScale = this.leftButton.transform.localScale;
		this.rightScale = this.rightButton.transform.localScale;
	} // Initialize()
	
	protected override void Destroy()
	{
		if (leftButton) this.leftButton.PressEvent -= OnLeftButtonPress;
		if (rightButton) this.rightButton.PressEvent -= OnRightButtonPress;
	} // Destroy()
	
	private void OnLeftButtonPress (GUI3DOnPressEvent evt)
	{
		if (this.blinkLeft)
		{
			this.blinkLeft = false;
			// Restoring the rest scale keeps the button from staying frozen at whatever size the
			// pulse had reached.
			this.leftButton.transform.localScale = this.leftScale;
		}
	} // OnLeftButtonPress()
	
	private void OnRightButtonPress (GUI3DOnPressEvent evt)
	{
		if (this.blinkRight)
		{
			this.blinkRight = false;
			this.rightButton.transform.localScale = this.rightScale;
		}
	} // OnRightButtonPress()

	#endregion

	// ------------------------------------------------------------------------

	#region Public Methods

	public void ShowLeft (string text)
	{
		this.transition.StartIntroTransition();
		
		this.leftButton.gameObject.SetActive(true);
		this.rightButton.gameObject.SetActive(false);
		
		this.leftButton.transform.localScale = this.leftScale;
		this.leftBlinkTime = 0f;
		this.blinkLeft = true;
		this.blinkRight = false;
		this.leftText.Text = text;
	} // ShowLeft()
	
	public void ShowRight (string text)
	{
		this.transition.StartIntroTransition();
		
		this.leftButton.gameObject.SetActive(false);
		this.rightButton.gameObject.SetActive(true);
		
		this.rightButton.transform.localScale = this.rightScale;
		this.rightBlinkTime = 0f;
		this.blinkLeft = false;
		this.blinkRight = true;
		this.rightText.Text = text;
	} // ShowRight()
	
	public void Hide ()
	{
		// The current scale is left as it is; the next ShowLeft or ShowRight resets it before
		// blinking.
		this.leftButton.gameObject.SetActive(false);
		this.rightButton.gameObject.SetActive(false);
		this.blinkLeft = false;
		this.blinkRight = false;

		this.transition.StartOutroTransition();
	} // Hide()
	
	#endregion
	
	// ------------------------------------------------------------------------
	
	#region MonoBehaviour overrides
	
	public void Update ()
	{
		if (this.blinkLeft)
		{
			this.leftBlinkTime += Time.deltaTime;
			// The timer is never wrapped, so any repetition past blinkTime depends on the curve's
			// wrap mode. With a blinkTime of 1 and a curve value of 1.2 at 0.5, the button is 20%
			// larger half a second in.
			this.leftButton.transform.localScale = 
				this.leftScale 
				* this.curve.Evaluate(this.leftBlinkTime/this.blinkTime);
		}
		
		if (this.blinkRight)
		{
			this.rightBlinkTime += Time.deltaTime;
			this.rightButton.transform.localScale = 
				this.rightScale 
				* this.curve.Evaluate(this.rightBlinkTime/this.blinkTime);
		}
	} // Update()
	
	#endregion
	
} // TutorialButtonsGUI
