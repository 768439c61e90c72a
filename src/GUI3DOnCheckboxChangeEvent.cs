/// <summary>
/// Sent when the player toggles a checkbox; Checked is its new state.
/// </summary>
public class GUI3DOnCheckboxChangeEvent
{
	public GUI3DCheckbox Target;
	public bool Checked;

	public GUI3DOnCheckboxChangeEvent(GUI3DCheckbox target, bool isChecked)
	{
		Target = target;
		Checked = isChecked;
	}
}
