using UnityEngine;

/// <summary>
/// The HUD's safety spring button: it shows the springs in stock, which save the player from a
/// fall on their own. With none left a press pauses the game and offers the gift popup, like the
/// shield and snowball buttons; isPause tells the pause menu's back button that it paused.
/// </summary>
public class SafetySpringBtn : MonoBehaviour
{
	public static bool isPause = false;

	public GUI3DText Counter;

	private GUI3DInteractiveObject button;

	void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
		button.ReleaseEvent += OnRelease;
	}

	void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
		button.ReleaseEvent -= OnRelease;
	}

	void OnRelease(GUI3DOnReleaseEvent evt)
	{
		if (!CharHelper.Available || CharHelper.GetAvatar().inventory.GetSafetySprings() > 0 || !CharHelper.GetAvatarAlive())
		{
			return;
		}
		isPause = true;
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
		GUI3DPopupManager.Instance.ShowPopup("SpecialGiftPopup",
			GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftDescription", "!BAD_TEXT!"),
			GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftTitle", "!BAD_TEXT!"));
	}

	void Update()
	{
		if (isPause && !PauseManager.Pause)
		{
			isPause = false;
		}
		if (Counter != null && CharHelper.Available)
		{
			Counter.Text = CharHelper.GetAvatar().inventory.GetSafetySprings().ToString();
		}
	}
}
