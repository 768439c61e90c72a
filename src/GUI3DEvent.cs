/// <summary>
/// A screen event ("GUI3DOnActivate", "GUI3DOnDeactivate") that a GUI3D sends to its listeners.
/// </summary>
public class GUI3DEvent
{
	public GUI3D Target;

	public GUI3DEvent(GUI3D target)
	{
		Target = target;
	}
}
