/*
 * ReadyToStrike sets the reaper Animator's "ready" bool. ShowGrimmyDestruction destroys the
 * outhouse, clears that bool and plays a smack sound.
 */
using UnityEngine;

public class IntroductionGrimmy : MonoBehaviour 
{
	public OuthouseDestruction outhouse;
	public GameObject reaper;
	
	public void ReadyToStrike()
	{
		if(reaper && reaper.GetComponent<Animator>())
		{
			reaper.GetComponent<Animator>().SetBool("ready", true);
		}
	}
	
	public void ShowGrimmyDestruction()
	{
		// The "ready" bool is cleared only when an outhouse is assigned, but the sound below plays
		// either way.
		if(outhouse)
		{
			outhouse.DestructByGrimmy();
			
			if(reaper && reaper.GetComponent<Animator>())
			{
				reaper.GetComponent<Animator>().SetBool("ready", false);
			}
		}

		MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_SMACK_1);
	}
}
