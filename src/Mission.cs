/*
 * Tracks progress toward one mission goal. A manager calls Activated with an iteration and
 * difficulty. The target is the per-difficulty amount, scaled by the MissionsManager multiplier
 * for that iteration and limited by amountCap. Subclasses hook game events in AddListeners through
 * AddListener, then report gains through IncreaseProgress. Reaching the target marks the mission
 * completed, unhooks every listener and tells the IMissionProgressReceiver. SessionStarted and
 * LifeLost reset progress for single-session, single-event or single-life missions. Virtual On*
 * hooks let subclasses decide eligibility, prior completion and live progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour {
	
	public int id;
	public string identifier;
	public Mission requiresMission;
	/// <summary>
	/// CanBeActivated refuses this mission while any mission in this array is active.
	/// </summary>
	public Mission[] familyMissions;
	public MissionIconType iconType;
	public MissionRewardType rewardType;
	public int rewardAmount;
	public bool singleSession;
	public bool singleLife;
	public bool singleEvent;
	public bool dontReapeat;
	public bool highPriority;
	/// <summary>
	/// Indexed by difficulty; amount is the target before the iteration multiplier, and
	/// progressAmount is the step size that decides when progress is shown.
	/// </summary>
	public MissionAmount[] amountPerDifficulty;
	/// <summary>
	/// Zero or less means the computed target is not capped.
	/// </summary>
	public int amountCap;

	[HideInInspector]
	public int progress;
	[HideInInspector]
	public bool completed;
	[HideInInspector]
	public bool missionActive = false;
	[HideInInspector]
	public int difficulty;
	[HideInInspector]
	public int iteration;

	/// <summary>
	/// Last absolute value reported for a single-event mission; SessionStarted zeroes it, and
	/// IncreaseProgress compares against it to detect a newly crossed step.
	/// </summary>
	private int lastSingleEventProgress;

	private IMissionProgressReceiver progressReceiver;

	protected bool insideIngame;

	/// <summary>
	/// Records each listener added through AddListener, so RemoveListeners unhooks exactly these
	/// from GameEventDispatcher.
	/// </summary>
	private List<RegisteredCallback> registeredCallbacks = new List<RegisteredCallback>();

	public int ParameterAmount {
		get {
			return GetParameterAmount(iteration, difficulty);
		}
	}

	public int ParameterAmountProgress {
		get {
			// An out-of-range difficulty gives a step size of 0, and IncreaseProgress then never
			// flags a step as crossed.
			if(difficulty >= amountPerDifficulty.Length) {
				return 0;
			}
			return amountPerDifficulty[difficulty].progressAmount;
		}
	}

	public void ValidateState() {
		// Clamps a restored difficulty to the last configured entry; with no entries at all, the
		// mission is fully reset instead.
		if(difficulty >= amountPerDifficulty.Length) {
			if(amountPerDifficulty.Length > 0) {
				difficulty = amountPerDifficulty.Length - 1;
			} else {
				Init();
			}
		}
		if(iteration < 0) {
			iteration = 0;
		}
	}

	public void Init() {
		progress = 0;
		completed = false;
		missionActive = false;
		iteration = 0;
		difficulty = 0;
		// Read once here; IncreaseProgress uses it to ignore all gains while the in-game tutorial
		// is active.
		insideIngame = SceneUtils.IsCurrentSceneInGame();
		RemoveListeners();
		OnInit();
	}
	protected virtual void OnInit() {}

	public void Clear() {
		RemoveListeners();
		progressReceiver = null;
	}

	public void Activated(IMissionProgressReceiver progressReceiver, int iteration, int difficulty, bool resetProgress) {
		this.progressReceiver = progressReceiver;
		this.missionActive = true;
		this.iteration = iteration;
		this.difficulty = difficulty;
		if(resetProgress) {
			progress = 0;
			completed = false;
		}
		// Activating with stored progress already at or past the target completes the mission
		// silently: no listeners are added and the receiver is not notified.
		if(progress >= ParameterAmount) {
			progress = ParameterAmount;
			completed = true;
		}
		if(!completed) {
			AddListeners();
		}
	}

	public void Deactivated() {
		missionActive = false;
		RemoveListeners();
	}

	protected virtual void AddListeners() {}
	
	protected void AddListener(string evtName, OnGameEvent callback) {
		GameEventDispatcher.AddListener(evtName, callback, false);
		registeredCallbacks.Add(new RegisteredCallback(evtName, callback));
	}

	private void RemoveListeners() {
		for(int i = registeredCallbacks.Count-1; i >= 0; i--) {
			GameEventDispatcher.RemoveListener(registeredCallbacks[i].eventId, registeredCallbacks[i].callback);
		}
		registeredCallbacks.Clear();
	}

	private class RegisteredCallback {
		public string eventId;
		public OnGameEvent callback;
		
		public RegisteredCallback(string eventId, OnGameEvent callback) {
			this.eventId = eventId;
			this.callback = callback;
		}
	}

	protected void IncreaseProgress(int amount) {
		// Gains are ignored during the tutorial and after completion, so the completion callback
		// fires at most once per activation.
		if(insideIngame && MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive) {
			return;
		}
		if(completed) {
			return;
		}
		bool showProgress = false;
		if(singleEvent) {
			// For single-event missions the amount is an absolute value, not a delta. Example:
			// step 10, last value 8, new value 23 gives lastStep 0 and step 2, so progress is
			// shown.
			progress = amount;
			if(progress > lastSingleEventProgress && ParameterAmountProgress > 0) {
				int lastStep = lastSingleEventProgress/ParameterAmountProgress;
				int step = progress/ParameterAmountProgress;
				showProgress = step > lastStep;
			}
			lastSingleEventProgress = progress;
		} else {
			// Example: progress 18 plus 5 gives 23 with step 10; lastStep 1 becomes step 2, so
			// progress is shown.
			progress += amount;
			if(ParameterAmountProgress > 0) {
				int lastStep = (progress-amount)/ParameterAmountProgress;
				int step = progress/ParameterAmountProgress;
				showProgress = step > lastStep;
			}
		}
		// Progress is clamped to the target on completion; the false flag marks completion earned
		// through play, as opposed to the true flag from SessionStarted and SkipMission.
		if(progress >= ParameterAmount) {
			progress = ParameterAmount;
			completed = true;
			RemoveListeners();
			if(progressReceiver != null) {
				progressReceiver.MissionCompleted(this, false);
			}
		} else {
			if(progressReceiver != null) {
				progressReceiver.MissionProgress(this, showProgress);
			}
		}
	}

	public void TryToShowProgress() {
		if(progressReceiver != null) {
			progressReceiver.MissionProgress(this, true);
		}
	}

	public void ResetProgress() {
		progress = 0;
		OnResetProgress();
	}
	protected virtual void OnResetProgress() {}

	public void LifeLost() {
		if(!completed && singleLife) {
			ResetProgress();
		}
	}

	public void SessionStarted() {
		if(completed) return;
		if(singleSession || singleEvent || singleLife) {
			ResetProgress();
		}
		// If the AlreadyCompleted hook reports the goal as met, the mission completes at session
		// start without any event.
		lastSingleEventProgress = 0;
		if(AlreadyCompleted()) {
			completed = true;
			progress = ParameterAmount;
			RemoveListeners();
			if(progressReceiver != null) {
				progressReceiver.MissionCompleted(this, true);
			}
		}
	}

	public void SkipMission() {
		if(completed) return;
		completed = true;
		progress = ParameterAmount;
		RemoveListeners();
		if(progressReceiver != null) {
			progressReceiver.MissionCompleted(this, true);
		}
	}

	public int GetProgressRealTime() {
		if(completed) {
			return ParameterAmount;
		}
		// Returns 0 while stored progress is 0, even if the subclass reports more. Otherwise it
		// returns the larger of stored progress and the subclass value clamped to the target.
		if(progress == 0) {
			return 0;
		}
		int realProgress = OnGetProgressRealTime();
		if(realProgress >= ParameterAmount) {
			realProgress = ParameterAmount;
		}
		if(realProgress > progress) {
			return realProgress;
		}
		return progress;
	}
	protected virtual int OnGetProgressRealTime() {
		return progress;
	}

	public bool CanBeActivated(int iteration, int difficulty) {
		if(missionActive) {
			return false;
		}
		if(completed) {
			return false;
		}
		if(difficulty >= amountPerDifficulty.Length) {
			return false;
		}
		// A difficulty configured with a zero or negative amount can never be activated.
		if(amountPerDifficulty[difficulty].amount <= 0) {
			return false;
		}
		for(int i = 0; i < familyMissions.Length; i++) {
			if(familyMissions[i].missionActive) {
				return false;
			}
		}
		return OnCanBeActivated(iteration, difficulty);
	}

	protected virtual bool OnCanBeActivated(int iteration, int difficulty) {
		return true;
	}

	public bool ValidateRequirements() {
		return OnValidateRequirements();
	}

	protected virtual bool OnValidateRequirements() {
		return true;
	}

	public bool AlreadyCompleted() {
		return OnAlreadyCompleted();
	}

	protected virtual bool OnAlreadyCompleted() {
		return false;
	}

	public virtual string GetName() {
		return GUI3DLocalization.Instance.GetText("Missions", identifier+"-name", "MISSING NAME");
	}

	public virtual bool HasTag() {
		// The null fallback is what signals that no tag text exists.
		return GUI3DLocalization.Instance.GetText("Missions", identifier+"-tag", null) != null;
	}

	public virtual string GetTagDescription() {
		return GUI3DLocalization.Instance.GetText("Missions", identifier+"-tag", "MISSING TAG DESCRIPTION");
	}

	public virtual string ReplaceWildcardsInName(string name) {
		// Only the {amount} placeholder is replaced, using the current iteration and difficulty.
		name = name.Replace("{amount}", ParameterAmount.ToString());
		return name;
	}

	public int GetParameterAmount(int iteration, int difficulty) {
		if(difficulty >= amountPerDifficulty.Length) {
			return 0;
		}
		float multiplier = MonoBehaviorSingleton<MissionsManager>.Instance.GetMultiplierForIteration(iteration);
		// Example: amount 50 and multiplier 1.5 give 75; with amountCap 60 the result is 60.
		int parameterAmount = Mathf.RoundToInt(amountPerDifficulty[difficulty].amount * multiplier);
		if(amountCap > 0 && parameterAmount > amountCap) {
			parameterAmount = amountCap;
		}
		return parameterAmount;
	}
}
