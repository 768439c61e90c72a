/*
 * On enable, resets the assigned GuiObject's rotation to identity; Update does nothing.
 */
using UnityEngine;

public class PowerUpGUI : MonoBehaviour
{
	public GUI3DObject GuiObject;
	
	private GUI3DPopup popup;
	
	void OnEnable()
	{
		if (popup == null)
			popup = GetComponent<GUI3DPopup>();
		
		if (GuiObject != null)
			GuiObject.transform.rotation = Quaternion.identity;
	}

	void Update()
	{
	}
}
