using UnityEngine;

/// <summary>
/// The challenge (mob) of the current run: the one a TestMobsBehaviour holds, else the one
/// LevelStartPreferences selected. SessionStarted
/// starts each run with the mob neither won nor finished and its mission (a MissionInGameMob child) from zero;
/// the mission met wins the mob (recorded as completed, reported to the server and counted on the player's copy), its time limit run out loses it,
/// and either ends the run (MOB_FINISHED).
/// </summary>
public class MobMissionManager : MonoBehaviorSingleton<MobMissionManager>, IMissionProgressReceiver
{
	private bool currentMobWon;
	private bool currentMobFinished;

	public BeldeToData CurrentMob
	{
		get
		{
			TestMobsBehaviour testMobs = (TestMobsBehaviour)FindObjectOfType(typeof(TestMobsBehaviour));
			if (testMobs != null && testMobs.testMobData != null)
			{
				return testMobs.testMobData;
			}
			return LevelStartPreferences.MobData;
		}
	}

	public bool IsMobActive
	{
		get { return CurrentMob != null; }
	}

	public bool CurrentMobWon
	{
		get { return currentMobWon; }
	}

	public bool CurrentMobFinished
	{
		get { return currentMobFinished; }
	}

	public void SessionStarted()
	{
		currentMobWon = false;
		currentMobFinished = false;
		if (GameModeManager.GetMode() != GameMode.Mob || !IsMobActive)
		{
			return;
		}
		MissionInGameMob mission = GetComponentInChildren<MissionInGameMob>();
		if (mission == null)
		{
			GameObject missionObject = new GameObject("MobMission");
			missionObject.transform.parent = transform;
			mission = missionObject.AddComponent<MissionInGameMob>();
		}
		BeldeToMission data = CurrentMob.Mission;
		mission.mobName = CurrentMob.DefTitle;
		mission.missionType = data.MissionType;
		mission.iconType = data.MissionIconType;
		mission.singleEvent = data.MissionSingleEvent;
		mission.singleLife = data.MissionSingleLife;
		mission.avatarState = data.MissionAvatarState;
		mission.usingVehicleId = data.MissionUsingVehicleId;
		mission.itemId = data.MissionItemId;
		mission.itemTag = data.MissionItemTag;
		mission.itemType = data.MissionItemType == ItemType.None ? string.Empty : data.MissionItemType.ToString();
		mission.npcType = data.MissionNpcType == NpcType.None ? string.Empty : data.MissionNpcType.ToString();
		mission.adrenalineMultiplier = data.MissionAdrenalineMultiplier > 0 ? data.MissionAdrenalineMultiplier.ToString() : string.Empty;
		mission.amountPerDifficulty = new MissionAmount[] { new MissionAmount { amount = data.MissionAmount, progressAmount = data.MissionAmountProgress } };
		mission.Init();
		mission.Activated(this, 0, 0, true);
	}

	void Update()
	{
		if (GameModeManager.GetMode() == GameMode.Mob && IsMobActive && !currentMobFinished && CurrentMob.Requirements.MaxTime > 0 && GameLogic.PlayTime >= CurrentMob.Requirements.MaxTime)
		{
			Finish(false);
		}
	}

	public void MissionCompleted(Mission mission, bool isSkip)
	{
		if (!currentMobFinished)
		{
			Finish(true);
		}
	}

	public void MissionProgress(Mission mission, bool reportProgress)
	{
	}

	private void Finish(bool won)
	{
		currentMobFinished = true;
		currentMobWon = won;
		if (won)
		{
			BeldeToData mob = CurrentMob;
			BeldeToCompletedMobs.AddCompletedMob(mob);
			// The server counts the win, so that the prize can be claimed once the mob ends; the player's copy counts it
			// once the server took it, so that the result can tell whether the qualification objective is met.
			BeldeToManager.PlayerUpdate(mob.ChallengeId, (res, firstTime) => { if (res) mob.QualifCurrent++; });
		}
		CharHelper.GetAvatar().avatarStateMachine.SwitchTo(ActionCode.MOB_FINISHED);
		GameEventDispatcher.Dispatch(this, new GameEvent("mobfinished"));
	}
}
