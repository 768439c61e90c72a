/// <summary>
/// Sent when a transition has reached its end state.
/// </summary>
public class GUI3DOnTransitionEndEvent
{
	public GUI3DTransition Target;

	public GUI3DOnTransitionEndEvent(GUI3DTransition target)
	{
		Target = target;
	}
}
