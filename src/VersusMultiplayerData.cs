/// <summary>
/// A multiplayer versus race, one for each vehicle (track.vehicle) and difficulty. matchData is the
/// match being raced on it: the one being sent, or the received one being replied to.
/// </summary>
public class VersusMultiplayerData : VersusData
{
	public DifficultyType difficulty;

	[UnityEngine.HideInInspector]
	public VersusMatchData matchData;
}
