using UnityEngine;

/// <summary>
/// The run's score on the HUD, from the avatar's flags, in the modes that show a score. Hide and
/// Show take it off and back (the weather notice hides it while it shows).
/// </summary>
public class ScoreGUI : MonoBehaviorSingletonGUI3D<ScoreGUI>
{
	public GUI3DText ScoreText;

	private bool hidden;
	private int shownScore = -1;

	public void Show()
	{
		hidden = false;
		ScoreText.SetVisible(GameModeManager.ShowScore());
	}

	public void Hide()
	{
		hidden = true;
		ScoreText.SetVisible(false);
	}

	void OnEnable()
	{
		Show();
	}

	void Update()
	{
		AvatarFlags flags = CharHelper.GetAvatarFlags();
		if (!hidden && flags != null && flags.score != shownScore)
		{
			shownScore = flags.score;
			ScoreText.Text = StringUtil.FormatNumbers(shownScore);
		}
	}
}
