using UnityEngine;

/// <summary>
/// The time left of a mob with a time limit (Requirements.MaxTime, in seconds) on the HUD, as
/// m:ss of the play time. Hide and Show take it off and back.
/// </summary>
public class MobTimeGUI : MonoBehaviorSingletonGUI3D<MobTimeGUI>
{
	public GUI3DText TimeText;

	private bool hidden;
	private int shownSeconds = -1;

	public void Show()
	{
		hidden = false;
		TimeText.SetVisible(GetMaxTime() > 0);
	}

	public void Hide()
	{
		hidden = true;
		TimeText.SetVisible(false);
	}

	void OnEnable()
	{
		Show();
	}

	void Update()
	{
		int maxTime = GetMaxTime();
		if (hidden || maxTime <= 0)
		{
			return;
		}
		int seconds = Mathf.Max(0, Mathf.CeilToInt(maxTime - GameLogic.PlayTime));
		if (seconds != shownSeconds)
		{
			shownSeconds = seconds;
			TimeText.Text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}
	}

	private int GetMaxTime()
	{
		MobMissionManager mobs = MonoBehaviorSingleton<MobMissionManager>.Instance;
		if (mobs == null || !mobs.IsMobActive)
		{
			return 0;
		}
		return mobs.CurrentMob.Requirements.MaxTime;
	}
}
