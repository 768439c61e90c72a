using UnityEngine;

/// <summary>
/// The "SkipMission" popup (SkipMissionButton opens it with the mission in Params[0]): Yes pays
/// Price in hard cash and skips the mission, which then gives its slot to a new one. Without the
/// cash nothing is skipped.
/// </summary>
public class SkipMissionPopup : MonoBehaviour
{
	public int Price = 5;

	private GUI3DPopup popup;
	private Mission mission;

	void OnEnable()
	{
		if (popup == null)
			popup = GetComponent<GUI3DPopup>();

		mission = null;
		if (popup.Params != null && popup.Params.Length >= 1)
			mission = popup.Params[0] as Mission;
		popup.CloseEvent += OnClose;
	}

	void OnDisable()
	{
		popup.CloseEvent -= OnClose;
	}

	private void OnClose(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes && mission != null && !mission.completed)
		{
			GameData gd = PlayerAccount.GameData;
			if (gd.PlayerHardCash >= Price)
			{
				gd.PlayerHardCash -= Price;
				MissionsManager.Instance.SkipMission(mission);
				gd.Save();
			}
		}
	}
}
