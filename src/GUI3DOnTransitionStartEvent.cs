/// <summary>
/// Sent when a transition starts, before its state changes.
/// </summary>
public class GUI3DOnTransitionStartEvent
{
	public GUI3DTransition Target;

	public GUI3DOnTransitionStartEvent(GUI3DTransition target)
	{
		Target = target;
	}
}
