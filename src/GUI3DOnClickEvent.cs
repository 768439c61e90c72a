/// <summary>
/// Sent when a press ends on the object it started on.
/// </summary>
public class GUI3DOnClickEvent
{
	public GUI3DInteractiveObject Target;

	public GUI3DOnClickEvent(GUI3DInteractiveObject target)
	{
		Target = target;
	}
}
