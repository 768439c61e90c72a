using UnityEngine;

/// <summary>
/// Offers the early start at the beginning of a normal run while the player has one in stock: a
/// press on the HUD's offer within its time spends one and starts the run with a warp boost.
/// </summary>
public class EarlyStartManager : MonoBehaviorSingleton<EarlyStartManager>
{
	// Shop.EARLY_START_ID.
	private const int EARLY_START_ID = 201;

	public GUI3DInteractiveObject button;
	public float offerTime = 3f;

	private float timeLeft;

	public bool Offered
	{
		get { return timeLeft > 0f; }
	}

	public void OnEnable()
	{
		if (button != null)
		{
			button.ReleaseEvent += OnRelease;
		}
	}

	public void OnDisable()
	{
		if (button != null)
		{
			button.ReleaseEvent -= OnRelease;
		}
	}

	public void Reset()
	{
		GameData data = GameDataBase<GameData>.Instance;
		bool offer = GameModeManager.GetMode() == GameMode.Normal && data != null && data.GetItemCount(EARLY_START_ID) > 0;
		timeLeft = offer ? offerTime : 0f;
		Show(offer);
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

	private void OnRelease(GUI3DOnReleaseEvent evt)
	{
		if (timeLeft <= 0f)
		{
			return;
		}
		timeLeft = 0f;
		Show(false);
		GameDataBase<GameData>.Instance.ConsumeItem(EARLY_START_ID);
		MonoBehaviorSingleton<GameLogic>.Instance.EarlyStart();
	}

	private void Show(bool show)
	{
		if (button != null)
		{
			button.gameObject.SetActive(show);
		}
	}
}
