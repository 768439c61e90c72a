/*
 * Runs the versus start lights: rows of five red, yellow and green lights, where the outer pair,
 * the inner pair and the centre light act as three groups. Show turns all groups red without sound
 * and plays the intro. Update then maps VersusManager's normalized start delay to the groups,
 * plays a sound when the pattern changes, and starts the outro once the delay reaches zero.
 */
using UnityEngine;

public class VersusSemaphoreGUI : MonoBehaviorSingletonGUI3D<VersusSemaphoreGUI>
{
	enum LightState
	{
		Red,
		Yellow,
		Green
	}
	
	const int LIGHTS_COUNT = 5;
	public GUI3DTransition transition; 
	
	public GameObject[] redLights;
	public GameObject[] yellowLights;
	public GameObject[] greenLights;
	
	bool showing = false;
	
	LightState oldState1;
	LightState oldState2;
	LightState oldState3;
	
	/// <summary>
	/// A mismatch is only logged, and the per-colour update reads elements 0 to 4 of each array.
	/// </summary>
	protected override void Initialize()
	{
		if (redLights.Length != LIGHTS_COUNT 
				|| yellowLights.Length != LIGHTS_COUNT 
				|| greenLights.Length != LIGHTS_COUNT)
		{
			Debug.LogError("Missing lights!");
		}
	}
	
	public void Show()
	{
		showing = true;
		UpdateLights(LightState.Red, LightState.Red, LightState.Red, false);
    	transition.StartIntroTransition();
	}
	
	public void Update()
    {
    	if (showing)
    	{
    		// At 1 or more, all groups are red. Each quarter below that turns one more group
    		// yellow, and under 0.25 all groups go green. For example, 0.6 makes groups 1 and 2
    		// yellow and leaves group 3 red.
    		if (VersusManager.Instance.StartDelayTimeNormalized >= 1)
    		{
    			UpdateLights(LightState.Red, LightState.Red, LightState.Red, true);
    		}
    		else if (VersusManager.Instance.StartDelayTimeNormalized >= 3.0f / 4)
    		{
    			UpdateLights(LightState.Yellow, LightState.Red, LightState.Red, true);
    		}
    		else if (VersusManager.Instance.StartDelayTimeNormalized >= 2.0f / 4)
    		{
    			UpdateLights(LightState.Yellow, LightState.Yellow, LightState.Red, true);	
    		}
    		else if (VersusManager.Instance.StartDelayTimeNormalized >= 1.0f / 4)
    		{
    			UpdateLights(LightState.Yellow, LightState.Yellow, LightState.Yellow, true);
    		}
    		else
    		{
    			UpdateLights(LightState.Green, LightState.Green, LightState.Green, true);
    		}
    		
    		if (VersusManager.Instance.StartDelayTime <= 0)
    		{
		    	showing = false;
		    	transition.StartOutroTransition();
    		}
    	}
    }
	
	private void UpdateLights(LightState state1, LightState state2, LightState state3, 
			bool playSound)
	{
		if (playSound)
		{	
			// Comparing against the stored last states makes each sound play once per pattern
			// change rather than every frame; the all-green pattern plays the race-start sound.
			if (state1 != oldState1 || state2 != oldState2 || state3 !=  oldState3)
			{
				if (state1 == LightState.Green && state2 == LightState.Green && state3 == LightState.Green)
				{
					SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_RACE_START);	
				}
				else
				{
					SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_RACE_COUNTDOWN);	
				}
			}
		}
		UpdateLights(LightState.Green, greenLights, state1, state2, state3);
		UpdateLights(LightState.Yellow, yellowLights, state1, state2, state3);
		UpdateLights(LightState.Red, redLights, state1, state2, state3);
		
		oldState1 = state1;
		oldState2 = state2;
		oldState3 = state3;
	}
	
	private static void UpdateLights(LightState stateId, GameObject[] lights, 
			LightState state1, LightState state2, LightState state3)
	{
		// Elements 0 and 4 follow state1, elements 1 and 3 follow state2, and element 2 follows
		// state3. Each light is on only in the array whose colour matches its state.
		lights[0].SetActive(stateId == state1);
		lights[4].SetActive(stateId == state1);
		lights[1].SetActive(stateId == state2);
		lights[3].SetActive(stateId == state2);
		lights[2].SetActive(stateId == state3);
	}
}
