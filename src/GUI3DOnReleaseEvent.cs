/// <summary>
/// Sent when a press on an interactive object ends.
/// </summary>
public class GUI3DOnReleaseEvent
{
	public GUI3DInteractiveObject Target;

	public GUI3DOnReleaseEvent(GUI3DInteractiveObject target)
	{
		Target = target;
	}
}
