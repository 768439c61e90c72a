/// <summary>
/// Shows the active mission in slot activeMissionIndex of MissionsManager.
/// </summary>
public class MissionActiveGUI : MissionGUI
{
	public int activeMissionIndex;

	protected override Mission GetMission()
	{
		return MissionsManager.Instance.GetActiveMission(activeMissionIndex);
	}
}
