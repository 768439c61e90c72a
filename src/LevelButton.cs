/*
 * When enabled, collects the child checkboxes, but only if none were assigned beforehand.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public GUI3DCheckbox[] Checkbox;

	public GUI3DOption Option;

	private void OnEnable()
	{
		if (this.Checkbox == null || this.Checkbox.Length == 0)
		{
			this.Checkbox = base.GetComponentsInChildren<GUI3DCheckbox>();
		}
	}
}
