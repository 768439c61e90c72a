/// <summary>
/// Sent when another checkbox of an option group becomes the active one.
/// </summary>
public class GUI3DOnOptionChangedEvent
{
	public GUI3DOption Target;
	public GUI3DCheckbox ActiveCheckbox;

	public GUI3DOnOptionChangedEvent(GUI3DOption target, GUI3DCheckbox activeCheckbox)
	{
		Target = target;
		ActiveCheckbox = activeCheckbox;
	}
}
