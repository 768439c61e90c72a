/*
 * Plays a pop-in sound when the pop-front transition on this object starts with its target in the
 * Idle state, and also on enable if the transition is already Idle. The sound comes from whichever
 * sound list is active, checking the in-game list before the menu list. If neither list is active,
 * or there is no SoundManager, nothing plays.
 */
using UnityEngine;

public class PopFrontSound : MonoBehaviour 
{
	public GUI3DPopFrontTransition transition;
	
	// ----------------------------------
	
	void OnEnable()
	{
		if (transition == null)
			transition = GetComponent<GUI3DPopFrontTransition>();
		
		if (transition != null)
		{
			transition.TransitionStartEvent += OnStartTransition;
			if (transition.CurrentState == GUI3DTransition.States.Idle)
			{
				PlaySound(transition.CurrentState);
			}
		}
	}
	
	void OnDisable()
	{
		if (transition == null)
			transition = GetComponent<GUI3DPopFrontTransition>();

		if (transition != null)
			transition.TransitionStartEvent -= OnStartTransition;
	}
	
    void PlaySound(GUI3DTransition.States state)
	{
		// Pop in sound
		if (state == GUI3DTransition.States.Idle && (MonoBehaviorSingleton<SoundManager>.Instance != null))
		{
			if (MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive("SoundListInGame"))
				MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_POP_IN);
			else if (MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive("SoundListMenu"))
				MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdMenu>(SndIdMenu.SND_MENU_POP_IN);
		}
	}

	private void OnStartTransition(GUI3DOnTransitionStartEvent evt)
	{
		// The state is read from the event's target, not from the cached transition field.
		PlaySound(evt.Target.CurrentState);
	}
}
