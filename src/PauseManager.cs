using UnityEngine;

/// <summary>
/// Holds the game still: while paused the engine's time scale is 0, so the run, its timers and
/// the avatar stop; the menus keep running on real time. Resuming from the pause menu or a popup
/// goes through a short countdown first.
/// </summary>
public class PauseManager : MonoBehaviorSingleton<PauseManager>
{
	private static bool pause;

	public static bool Pause
	{
		get { return pause; }
	}

	public void SetPause(bool value)
	{
		pause = value;
		Time.timeScale = value ? 0f : 1f;
	}

	/// <summary>
	/// Back to the run after the countdown on the HUD.
	/// </summary>
	public void ResumeWithCountDown()
	{
		MonoBehaviorSingletonGUI3D<ResumeCountDownGUI>.Instance.ResumeGame();
	}

	/// <summary>
	/// Leaving the run's scene never leaves the game paused.
	/// </summary>
	protected override void Destroy()
	{
		SetPause(false);
	}
}
