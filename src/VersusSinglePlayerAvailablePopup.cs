/*
 * Each time its GUI3DPopup is enabled while showing, records the next single-player versus stage's
 * number as the last one shown.
 */
using UnityEngine;

/// <summary>
/// "New level available" popup.
/// </summary>
public class VersusSinglePlayerAvailablePopup : MonoBehaviour
{
	private GUI3DPopup popup;
	
	public void Awake()
	{
		popup = GetComponent<GUI3DPopup>();
	}
	
	public void OnEnable()
	{
		if (popup.IsShowing)
		{
			VersusSinglePlayerData vsData = VersusSinglePlayerGUI.NextVersusSinglePlayer();
			
			// update last shown
			if (vsData != null)
			{
				VersusSinglePlayerAvailableEvaluator.lastStageAvailableShown = vsData.stageNumber;
			}
		}
	}
}
