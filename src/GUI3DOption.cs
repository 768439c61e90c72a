/// <summary>
/// A group of the checkboxes below it, of which one is checked: a press on another box checks it, unchecks the others and
/// sends OptionChangedEvent.
/// </summary>
public class GUI3DOption : GUI3DObject
{
	public delegate void OnOptionChangedEvent(GUI3DOnOptionChangedEvent evt);

	public event OnOptionChangedEvent OptionChangedEvent;

	public void Select(GUI3DCheckbox checkbox)
	{
		bool changed = !checkbox.Checked;
		foreach (GUI3DCheckbox box in GetComponentsInChildren<GUI3DCheckbox>(true))
		{
			if (box.Checked != (box == checkbox))
			{
				box.Checked = box == checkbox;
			}
		}
		if (changed && OptionChangedEvent != null)
		{
			OptionChangedEvent(new GUI3DOnOptionChangedEvent(this, checkbox));
		}
	}
}
