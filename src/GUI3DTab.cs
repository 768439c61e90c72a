using UnityEngine;

/// <summary>
/// A tab of a GUI3DTabControl: a press switches the control to it, which shows its Content and hides the other tabs' content.
/// </summary>
public class GUI3DTab : GUI3DInteractiveObject
{
	public GameObject Content;

	public override void OnRelease()
	{
		if (!IsEnabled())
			return;
		base.OnRelease();
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			GUI3DTabControl control = t.GetComponent<GUI3DTabControl>();
			if (control != null)
			{
				control.SwitchToTab(name);
				return;
			}
		}
	}
}
