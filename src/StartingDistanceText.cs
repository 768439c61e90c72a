/*
 * Sets the text on the same object to "0" once in Awake. Update does nothing.
 */
using UnityEngine;

public class StartingDistanceText : MonoBehaviour
{
	private GUI3DText text;

	private void Awake()
	{
		this.text = base.GetComponent<GUI3DText>();
		this.text.Text = "0";
	}

	private void Update()
	{
	}
}
