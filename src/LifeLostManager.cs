using UnityEngine;

/// <summary>
/// Tells the player a life was lost: the HUD's notice shows the lives left for a few seconds
/// while the avatar respawns.
/// </summary>
public class LifeLostManager : MonoBehaviorSingletonGUI3D<LifeLostManager>
{
	public GameObject notice;
	public GUI3DText livesText;
	public float showTime = 2f;

	private float timeLeft;
	private int livesLeft;

	public bool Showing
	{
		get { return timeLeft > 0f; }
	}

	public int LivesLeft
	{
		get { return livesLeft; }
	}

	public void Reset()
	{
		timeLeft = 0f;
		Show(false);
	}

	public void LifeLost(int lives)
	{
		livesLeft = lives;
		timeLeft = showTime;
		if (livesText != null)
		{
			livesText.Text = lives.ToString();
		}
		Show(true);
	}

	public void Update()
	{
		if (timeLeft > 0f)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				Show(false);
			}
		}
	}

	private void Show(bool show)
	{
		if (notice != null)
		{
			notice.SetActive(show);
		}
	}
}
