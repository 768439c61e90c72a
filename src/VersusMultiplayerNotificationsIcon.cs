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
		// Starts hidden with the count reset.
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
	
	/// <summary>
	/// Shown with the number of matches waiting for the player: received ones to race, finished
	/// ones to look at.
	/// </summary>
	private void UpdateIcon()
	{
		if (!VersusMatchDataManager.USE_MULTIPLAYER)
		{
			icon.SetVisible(false);
			return;
		}
		
		VersusMatchListData matches = VersusMatchListDataCache.GetMatchesList();
		int total = 0;
		if (includePendingMatches)
		{
			total += matches.GetReceivedAndNotFinishedMatchesWithDescription().Length;
		}
		if (includeFinishedMatches)
		{
			total += matches.FinishedMatches.Count;
		}
		
		if (total != lastTotal)
		{
			lastTotal = total;
			counter.Text = total.ToString();
		}
		icon.SetVisible(total > 0);
	}
	
	public void Update()
	{
		if (showing)
		{
			UpdateIcon();
		}
	}
}
