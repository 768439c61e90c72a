/*
 * Survives scene loads and reports two milestones through SolnoLioTapJoy.Instance.ActionComplete:
 * a won mob when mobfinished fires, and reaching level 3 on a LevelUpEvent.
 */
using UnityEngine;

public class TapjoyActionsManager : MonoBehaviour {

	const string CompleteFirst3Levels_iOS = "YOUR_TAPJOY_ACTION_ID_FIRST3LEVELS_IOS";
	const string CompleteFirst3Levels_Android = "YOUR_TAPJOY_ACTION_ID_FIRST3LEVELS_ANDROID";
	
	const string CompleteMOB_iOS = "YOUR_TAPJOY_ACTION_ID_MOB_IOS";
	const string CompleteMOB_Android = "YOUR_TAPJOY_ACTION_ID_MOB_ANDROID";

	private void Awake(){
		DontDestroyOnLoad(this);
	}

	void Start () {
		// Subscribes in Start, after Awake has already made the object persistent.
		GameEventDispatcher.AddListener("LevelUpEvent", onLevelUp, true);
		GameEventDispatcher.AddListener("mobfinished", onMobFinished, true);
	}

	void onMobFinished(System.Object sender, GameEvent e){
		
		if(MobMissionManager.Instance.CurrentMobWon)
		{
			SolnoLioTapJoy.Instance.ActionComplete(CompleteMOB_Android);
		}
	}

	public void onLevelUp(System.Object sender, GameEvent e) {            
		
		LevelUpEvent evt = e as LevelUpEvent;
		
		// An event of another type arriving under this name is logged and then ignored.
		if (evt == null) {                                      
			Debug.LogError("Cannot cast from GameEvent to LevelUpEvent");                       
			return;            
		}
		
		int level = evt.Level;

		// Only exactly level 3 counts, so an event carrying level 4 reports nothing.
		if (level == 3) {
			SolnoLioTapJoy.Instance.ActionComplete(CompleteFirst3Levels_Android);
		}
	}
}
