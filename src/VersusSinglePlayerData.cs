/// <summary>
/// A single-player versus stage: raced against recorded ghosts (recordings in Resources
/// "GhostRecordings/&lt;id&gt;", riders in ghosts). Stages are taken in order: stage n (from 1) opens
/// once n - 1 stages are won (GameData.VersusSinglePlayerStage).
/// </summary>
public class VersusSinglePlayerData : VersusData
{
	public int stageNumber;

	public GhostAvatarDescription[] ghosts = new GhostAvatarDescription[0];

	public bool ValidateStageAvailable()
	{
		return stageNumber - 1 <= PlayerAccount.GameData.VersusSinglePlayerStage;
	}

	/// <summary>
	/// Not won yet.
	/// </summary>
	public bool ValidateStageNotPlayed()
	{
		return stageNumber - 1 >= PlayerAccount.GameData.VersusSinglePlayerStage;
	}
}
