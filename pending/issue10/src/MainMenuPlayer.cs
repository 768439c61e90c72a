using UnityEngine;

/// <summary>
/// The player's character standing in the main menu, dressed in the equipped accessories; it is
/// dressed again when the quality setting changes, so its materials follow the setting.
/// </summary>
public class MainMenuPlayer : MonoBehaviorSingleton<MainMenuPlayer>
{
	public Transform model;

	public void Start()
	{
		Dress();
	}

	public void OnQualityChanged()
	{
		Dress();
	}

	private void Dress()
	{
		if (model != null && MonoBehaviorSingleton<CharBuilder>.IsAvailable())
		{
			MonoBehaviorSingleton<CharBuilder>.Instance.Dress(model);
		}
	}
}
