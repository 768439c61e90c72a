/*
 * Fills a finished versus-match popup. When enabled while the popup is showing, it takes the match
 * from the popup's first parameter and shows the receiver as the friend and the sender as the
 * player, with their times, attempts and the win or loss label. It then removes that match from
 * the finished list.
 */
using UnityEngine;

public class VersusFinishedMatchGUI : MonoBehaviour
{
	public GUI3DButton bragButton;
	
	public SocialFriendDataLoader friendDataLoader;
	public GUI3DText friendTime;
	public GUI3DText friendTries;
	
	public SocialFriendDataLoader playerDataLoader;
	public GUI3DText playerTime;
	public GUI3DText playerTries;
	
	public GUI3DText youWon;
	public GUI3DText youLost;
	
	private GUI3DPopup popup;
	private VersusMatchData matchData;
	
	public void Awake()
	{
		// Unity runs Awake before OnEnable, so popup is set before OnEnable reads it.
		popup = GetComponent<GUI3DPopup>();
	} // Awake()
	
	public void OnEnable()
	{
		if (popup.IsShowing)
		{
			matchData = (VersusMatchData)popup.Params[0];
			ShowMatchData();
			VersusMatchDataManager.RemoveFinishedMatches(new VersusMatchData[] { matchData }, null);
		}
	} // OnEnable()
	
	private void ShowMatchData()
	{
		friendDataLoader.LoadFriend(matchData.ReceiverId);
		playerDataLoader.LoadPlayer();
		
		if (matchData.IsWonBySender())
		{
			youWon.SetVisible(true);
			youLost.SetVisible(false);
			bragButton.SetVisible(true);
		}
		else
		{
			youWon.SetVisible(false);
			youLost.SetVisible(true);
			bragButton.SetVisible(false);
		}
		bragButton.SetVisible(false);
		
		float friendSeconds = matchData.ReceiverEndTimeMs / 1000f;
		friendTries.Text = matchData.ReceiverRetries.ToString() + " Attempts";
		if (friendSeconds < 1f)
		{
			friendTime.Text = "-:--.--";
		}
		else
		{
			// The end time in milliseconds becomes m:ss.cc. For example, 83456 ms is 83.456 s,
			// which gives 1 minute, 23 seconds and 45 hundredths, shown as "1:23.45". A time under
			// one second shows the placeholder instead.
			friendTime.Text = string.Format("{0:0}:{1:00}.{2:00}",
				(int)(friendSeconds / 60f),
				(int)friendSeconds % 60,
				(int)(friendSeconds * 100f) % 100);
		}
		
		float playerSeconds = matchData.SenderEndTimeMs / 1000f;
		playerTries.Text = matchData.SenderRetries.ToString() + " Attempts";
		if (playerSeconds < 1f)
		{
			playerTime.Text = "-:--.--";
		}
		else
		{
			playerTime.Text = string.Format("{0:0}:{1:00}.{2:00}",
				(int)(playerSeconds / 60f),
				(int)playerSeconds % 60,
				(int)(playerSeconds * 100f) % 100);
		}
	} // ShowMatchData()
} // VersusFinishedMatchGUI
