using UnityEngine;

public class VersusMultiplayerFreeMatchesAvailableIcon : MonoBehaviour
{
	public GUI3DFrame frame;
	public GUI3DText counter;
	public GUI3D gui3d;
	public GUI3DObject gemIcon;
	
	private bool showing;
	
	public void OnEnable()
	{
		frame.SetVisible(false);
		// With no GUI3D assigned, the icon is treated as always showing.
		if (!gui3d || gui3d.IsShowing)
		{
			showing = true;
			UpdateIcon();
		}
		else
		{
			showing = false;
		}
	} // OnEnable()
	
	/// <summary>
	/// This only keeps the frame hidden. counter and gemIcon are never touched.
	/// </summary>
	private void UpdateIcon()
	{
		frame.SetVisible(false);
	} // UpdateIcon()
	
	public void Update()
	{
		if (showing)
		{
			UpdateIcon();
		}
	} // Update()
} // VersusMultiplayerFreeMatchesAvailableIcon
