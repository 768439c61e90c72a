/*
 * Public methods that show the intro name captions through their singletons and play intro sound
 * effects. The class holds no state and never calls these methods itself.
 */
using UnityEngine;

public class IntroductionCamera : MonoBehaviour 
{
	public void ShowPlayerName()
	{
		MonoBehaviorSingleton<IntroductionFredName>.Instance.Show();
	}
	
	public void ShowGrimmyName()
	{
		MonoBehaviorSingleton<IntroductionGrimmyName>.Instance.Show();
	}

	public void PlayAbyss()
	{
		MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_DEAD_FALL_INTO_ABYSS);
	}

	/// <summary>
	/// Any value other than 1, such as 0 or 2, plays the second idle sound.
	/// </summary>
	public void PlayPenguin(int i)
	{
		if( i == 1 )
			MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_PENGUIN_IDLE1);
		else
			MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_PENGUIN_IDLE2);		
	}
}
