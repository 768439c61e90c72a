using System;
using UnityEngine;

/// <summary>
/// Shows the time left to the leaderboards' weekly reset in the GUI3DText on the same object.
/// </summary>
public class LeaderboardResetText : MonoBehaviour
{
	private GUI3DText text;

	public void UpdateText(TimeSpan timeLeft)
	{
		if (text == null)
		{
			text = GetComponent<GUI3DText>();
		}
		text.Text = string.Format("{0}d {1:00}h {2:00}m", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes);
	}
}
