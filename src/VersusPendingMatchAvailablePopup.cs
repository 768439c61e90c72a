using UnityEngine;

/// <summary>
/// "A friend's match is waiting" popup. Once it has been shown, the incentive that offers it
/// (VersusPendingMatchAvailableEvaluator) stays quiet.
/// </summary>
public class VersusPendingMatchAvailablePopup : MonoBehaviour
{
	public static bool shownAtLeastOnce = false;

	private GUI3DPopup popup;

	public void Awake()
	{
		popup = GetComponent<GUI3DPopup>();
	}

	public void OnEnable()
	{
		// OnEnable also runs while the popup is hidden; only a shown popup counts.
		if (popup.IsShowing)
		{
			shownAtLeastOnce = true;
		}
	}
}
