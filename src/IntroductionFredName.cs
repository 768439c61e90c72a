/*
 * Show puts the AccessoryManager player name into the caption and starts the pop-front transition
 * if one is attached. Unassigned text fields are skipped.
 */
using UnityEngine;

public class IntroductionFredName : MonoBehaviorSingleton<IntroductionFredName>
{
	public GUI3DText playerText;
	public GUI3DText subText;

	public void SetSubtext(string s)
	{
		if(subText)
		{	
			subText.Text = s;
		}
	}
	
	public void Show()
	{
		string playerName = MonoBehaviorSingleton<AccessoryManager>.Instance.GetPlayerName();

		if(playerText)
		{
			playerText.Text = playerName;
		}			
	
		if(gameObject.GetComponent<GUI3DPopFrontTransition>())
			gameObject.GetComponent<GUI3DPopFrontTransition>().StartTransition();
	}
}
