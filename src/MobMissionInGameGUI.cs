using UnityEngine;

/// <summary>
/// The mob's mission on the HUD while a mob is played: its name and its progress. The mission is
/// the MissionInGameMob under MobMissionManager. Hide and Show take it off and back.
/// </summary>
public class MobMissionInGameGUI : MonoBehaviorSingletonGUI3D<MobMissionInGameGUI>
{
	public GUI3DText MissionText;

	private bool hidden;
	private string shownText;

	public void Show()
	{
		hidden = false;
		MissionText.SetVisible(GetMission() != null);
	}

	public void Hide()
	{
		hidden = true;
		MissionText.SetVisible(false);
	}

	void OnEnable()
	{
		Show();
	}

	void Update()
	{
		Mission mission = GetMission();
		if (hidden || mission == null)
		{
			return;
		}
		string text = mission.ReplaceWildcardsInName(mission.GetName()) + " " + mission.GetProgressRealTime() + " / " + mission.ParameterAmount;
		if (text != shownText)
		{
			shownText = text;
			MissionText.Text = text;
		}
	}

	private Mission GetMission()
	{
		MobMissionManager mobs = MonoBehaviorSingleton<MobMissionManager>.Instance;
		if (mobs == null || !mobs.IsMobActive)
		{
			return null;
		}
		return mobs.GetComponentInChildren<MissionInGameMob>();
	}
}
