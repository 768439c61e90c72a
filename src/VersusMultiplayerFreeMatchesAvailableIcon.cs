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
	/// The free matches left today; when none is left, the gem a match costs instead.
	/// </summary>
	private void UpdateIcon()
	{
		if (!VersusMatchDataManager.USE_MULTIPLAYER)
		{
			frame.SetVisible(false);
			return;
		}
		
		int available = PlayerAccount.GameData.AvailableMultiplayerMatchesCount;
		frame.SetVisible(true);
		if (available > 0)
		{
			counter.SetVisible(true);
			counter.Text = available.ToString();
			gemIcon.SetVisible(false);
		}
		else
		{
			counter.SetVisible(false);
			gemIcon.SetVisible(true);
		}
	} // UpdateIcon()
	
	public void Update()
	{
		if (showing)
		{
			UpdateIcon();
		}
	} // Update()
} // VersusMultiplayerFreeMatchesAvailableIcon
