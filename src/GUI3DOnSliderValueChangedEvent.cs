/// <summary>
/// Sent when the player moves a slider; Value runs from 0 to 100.
/// </summary>
public class GUI3DOnSliderValueChangedEvent
{
	public GUI3DSlider Target;
	public int Value;

	public GUI3DOnSliderValueChangedEvent(GUI3DSlider target, int value)
	{
		Target = target;
		Value = value;
	}
}
