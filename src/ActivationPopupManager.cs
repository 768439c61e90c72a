/*
 * Decides on each game reset whether a popup check applies, based on game mode and one purchase.
 * OnClosePopup either resumes play and unhooks itself from reset events, or sends the player to
 * the main menu.
 */
using UnityEngine;

public class ActivationPopupManager : MonoBehaviour {

	float time;
	bool isFirstTime;
	bool check = true;

	void Start () {
		enabled=check=false;
		if (check) {
			time = 0.0f;
			isFirstTime = IsFirstTime();
			MonoBehaviorSingleton<GameLogic>.Instance.OnResetEvent += OnReset;
		}
	}

	void OnReset() {
		time = 0.0f;
		isFirstTime = IsFirstTime();
		check = LevelStartPreferences.GameMode == GameMode.Normal && !MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(2022);
	}
	
	// Update is called once per frame
	void Update () {
	}

	private static bool IsFirstTime()
	{
		// True while the stored flag is 0, which is also the default when the key has never been
		// written.
		if (PlayerPrefsWrapper.GetInt("SurvivalFirstTime", 0) == 0)return true;
		return false;
	}

	private void OnClosePopup(bool res)
	{
		isFirstTime = IsFirstTime();
		if(res) {
			check = false;
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
			enabled=false;
			MonoBehaviorSingleton<GameLogic>.Instance.OnResetEvent -= OnReset;
		}
		else
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadMainMenu", false);
		}
	}
}
