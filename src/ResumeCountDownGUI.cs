using UnityEngine;

/// <summary>
/// The countdown on the HUD before a paused run goes on: the HUD comes back, the counter shows
/// the seconds left (on real time, as the game is still paused) and at zero the pause ends.
/// </summary>
public class ResumeCountDownGUI : MonoBehaviorSingletonGUI3D<ResumeCountDownGUI>
{
	public GUI3DText Counter;
	public float countDownTime = 3f;

	private bool counting;
	private float endTime;

	public bool Counting
	{
		get { return counting; }
	}

	public void ResumeGame()
	{
		if (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ActiveGUI != "Hud")
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ExecuteTransition("GoHud");
		}
		counting = true;
		endTime = Time.realtimeSinceStartup + countDownTime;
		ShowCounter(countDownTime);
	}

	public void Update()
	{
		if (!counting)
		{
			return;
		}
		float left = endTime - Time.realtimeSinceStartup;
		if (left > 0f)
		{
			ShowCounter(left);
			return;
		}
		counting = false;
		if (Counter != null)
		{
			Counter.gameObject.SetActive(false);
		}
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
	}

	private void ShowCounter(float left)
	{
		if (Counter != null)
		{
			Counter.gameObject.SetActive(true);
			Counter.Text = Mathf.CeilToInt(left).ToString();
		}
	}
}
