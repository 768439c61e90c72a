using UnityEngine;

/// <summary>
/// Shows one mission: its name with the wildcards filled, its icon, its progress (live during a
/// run) and whether it is completed. The mission shown is Mission, or what GetMission gives in a
/// subclass; the view follows it every frame.
/// </summary>
public class MissionGUI : MonoBehaviour
{
	public Mission Mission;
	public GUI3DText NameText;
	public GUI3DText ProgressText;
	public GUI3DProgressBar ProgressBar;
	public GUI3DObject Icon;
	public GUI3DObject CompletedMark;

	private Mission shownMission;
	private MissionIconType shownIcon = MissionIconType.ENUM_SIZE;
	private int shownProgress = -1;
	private bool shownCompleted;

	protected virtual Mission GetMission()
	{
		return Mission;
	}

	protected virtual void OnEnable()
	{
		shownMission = null;
		shownProgress = -1;
		Refresh();
	}

	protected virtual void Update()
	{
		Refresh();
	}

	private void Refresh()
	{
		Mission mission = GetMission();
		int progress = (mission != null) ? mission.GetProgressRealTime() : 0;
		bool completed = (mission != null) && mission.completed;
		if (mission == shownMission && progress == shownProgress && completed == shownCompleted && mission != null)
		{
			return;
		}
		shownMission = mission;
		shownProgress = progress;
		shownCompleted = completed;
		if (NameText != null)
		{
			NameText.Text = (mission != null) ? mission.ReplaceWildcardsInName(mission.GetName()) : string.Empty;
		}
		if (ProgressText != null)
		{
			ProgressText.Text = (mission != null) ? progress + " / " + mission.ParameterAmount : string.Empty;
		}
		if (ProgressBar != null)
		{
			ProgressBar.Progress = (mission != null && mission.ParameterAmount > 0) ? (progress * 100) / mission.ParameterAmount : 0;
		}
		if (CompletedMark != null)
		{
			CompletedMark.SetVisible(completed);
		}
		if (Icon != null && mission != null && mission.iconType != shownIcon)
		{
			shownIcon = mission.iconType;
			string skinId = MissionIconFactory.GetSkinId(mission.iconType);
			if (!string.IsNullOrEmpty(skinId))
			{
				Icon.RefreshMaterial("Mission_Icons", skinId);
			}
		}
	}
}
