/*
 * Shows or hides a tap-to-play panel every frame through its own transition. While the GUI manager
 * is idle in the main-menu state, the panel is shown when no popup is open and hidden when one is;
 * in any other state it is hidden. While the panel is shown, a start press or pad fire selects the
 * stored location and difficulty and runs the LoadInGame transition.
 */
using UnityEngine;

public class TapToPlayPanelEnabler : MonoBehaviour
{
	public GUI3DText text;

	private GUI3DTransition transition;

	private GUI3DPadController pad;

	private void OnEnable()
	{
		if (this.transition == null)
		{
			this.transition = base.GetComponent<GUI3DTransition>();
		}
		// The pad controller is fetched again from the GUI manager on every enable.
		this.pad = MonoBehaviorSingleton<GUI3DManager>.Instance.GetComponent<GUI3DPadController>();
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		if (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == Loader.GetMainMenuLevelName() && !MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ExecutingTransition)
		{
			if (this.transition.CurrentState != GUI3DTransition.States.Show && GUI3DPopupManager.Instance.CurrentPopup == null)
			{
				this.transition.StartIntroTransition();
			}
			else if (this.transition.CurrentState != GUI3DTransition.States.Hide && GUI3DPopupManager.Instance.CurrentPopup != null)
			{
				this.transition.StartOutroTransition();
			}
		}
		else if (this.transition.CurrentState != GUI3DTransition.States.Hide && this.transition.CurrentState != GUI3DTransition.States.Outro)
		{
			this.transition.StartOutroTransition();
		}
		bool movedStick = this.pad.HasMovedStick();
		bool startPressed = Input.GetKeyDown(KeyCode.JoystickButton11);
		startPressed = (startPressed || (MonoBehaviorSingleton<MogaInput>.Instance.IsConnected() && MonoBehaviorSingleton<MogaInput>.Instance.GetButtonStartDown()));
		// The start key is joystick button 11 or a connected Moga start button. Pad fire counts
		// only if the stick was not moved.
		if (this.transition.CurrentState == GUI3DTransition.States.Show && (startPressed || (GUI3DPadController.CheckPadFire() && !movedStick)))
		{
			LevelStartPreferences.SelectLocation(LevelStartPreferences.Location, LevelStartPreferences.Difficulty);
			// A play count of zero flags the tutorial for this first run.
			if (ConfigParams.Instance.PlaysCount == 0)
			{
				LevelStartPreferences.SetStartTutorialFlag();
			}
			MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ExecuteTransition("LoadInGame");
		}
	}
}
