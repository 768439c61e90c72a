using UnityEngine;

/// <summary>
/// The versus races of the game: the single-player stages in order, and the multiplayer races.
/// </summary>
public class VersusListManager : MonoBehaviorSingleton<VersusListManager>
{
	public VersusSinglePlayerData[] singlePlayerVersus = new VersusSinglePlayerData[0];

	public VersusMultiplayerData[] multiplayerVersus = new VersusMultiplayerData[0];

	/// <summary>
	/// Null when no race has that vehicle and difficulty.
	/// </summary>
	public VersusMultiplayerData GetMultiplayerByVehicleAndDifficulty(VehicleType vehicle, DifficultyType difficulty)
	{
		foreach (VersusMultiplayerData versus in multiplayerVersus)
		{
			if (versus.track.vehicle == vehicle && versus.difficulty == difficulty)
			{
				return versus;
			}
		}
		return null;
	}

	/// <summary>
	/// The multiplayer race a match names (VersusMatchData.VersusId); null when unknown.
	/// </summary>
	public VersusMultiplayerData GetMultiplayerById(string id)
	{
		foreach (VersusMultiplayerData versus in multiplayerVersus)
		{
			if (versus.id == id)
			{
				return versus;
			}
		}
		return null;
	}
}
