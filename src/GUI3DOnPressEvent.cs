/// <summary>
/// Sent when a pointer or the pad fire goes down on an interactive object.
/// </summary>
public class GUI3DOnPressEvent
{
	public GUI3DInteractiveObject Target;

	public GUI3DOnPressEvent(GUI3DInteractiveObject target)
	{
		Target = target;
	}
}
