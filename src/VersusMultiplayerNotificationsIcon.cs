using UnityEngine;

/// <summary>
/// Versus multiplayer icon with pending turns/pending responses count.
/// </summary>
public class VersusMultiplayerNotificationsIcon : MonoBehaviour
{
	public GUI3DObject icon;
	public GUI3DText counter;
	public GUI3D gui3d;
	
	// include matches waiting for action
	public bool includePendingMatches = true;
	public bool includeFinishedMatches = true;
	
	private bool showing;
	private int lastTotal;
	
	public void OnEnable()
	{
		// Starts hidden with the count reset; the icon is never made visible by the code here.
		icon.SetVisible(false);
		lastTotal = 0;
		
		// With no gui3d given, the icon refreshes all the time; otherwise only while that GUI is
		// showing on enable.
		if (gui3d == null || gui3d.IsShowing)
		{
			showing = true;
			UpdateIcon();
		}
		else
		{
			showing = false;
		}
	}
	
	private void UpdateIcon()
	{
		icon.SetVisible(false);
	}
	
	public void Update()
	{
		if (showing)
		{
			UpdateIcon();
		}
	}
}
