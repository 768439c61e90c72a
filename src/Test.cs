/*
 * Hooks a handler that does nothing onto the sibling GUI3DButton's release event while enabled and
 * unhooks it on disable.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	private GUI3DButton button;

	private void OnEnable()
	{
		if(button == null)
		{
			button = gameObject.GetComponent<GUI3DButton>();
		}

		button.ReleaseEvent += OnRelease;
	}

	private void OnDisable()
	{
		if(button == null)
		{
			button = gameObject.GetComponent<GUI3DButton>();
		}
		
		button.ReleaseEvent -= OnRelease;
	}

	private void OnRelease (GUI3DOnReleaseEvent evt)
	{

	}
}
