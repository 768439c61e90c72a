using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's active missions. The missions are Mission components under this object; a
/// fixed number of them is active at a time, each activated at the current iteration and at a
/// difficulty rolled for the player's level. A completed mission pays its reward at once, counts
/// toward the next level, and keeps its slot until the mission-complete screen is left (or the
/// next run starts, or the scene is loaded), when a new mission takes the slot. When every
/// repeatable mission is completed the missions start over at the next iteration, with amounts
/// grown by its multiplier. The state lives in GameData (ActiveMissionProgress, CompletedMissions,
/// MissionsIteration).
/// </summary>
public class MissionsManager : MonoBehaviorSingleton<MissionsManager>, IMissionProgressReceiver
{
	public int activeMissionsCount = 3;

	/// <summary>
	/// Amount multiplier per iteration; iterations past the end use the last one.
	/// </summary>
	public float[] multiplierPerIteration = new float[] { 1f };

	/// <summary>
	/// Difficulty weights per player level; levels past the end use the last one.
	/// </summary>
	public MissionDifficultyByUserLevel[] difficultyByUserLevel = new MissionDifficultyByUserLevel[0];

	/// <summary>
	/// The GUI state that shows the missions completed in the run.
	/// </summary>
	public string missionCompleteState = "MissionComplete";

	private Mission[] missions = new Mission[0];
	private Mission[] activeMissions = new Mission[0];
	private bool newMissionsSinceSessionStarted;
	private string lastState = string.Empty;

	protected override void Initialize()
	{
		missions = GetComponentsInChildren<Mission>(true);
		activeMissions = new Mission[activeMissionsCount];
		foreach (Mission m in missions)
		{
			m.Init();
		}
		LoadMissionsStateFromGameData();
		ReplaceCompletedMissions(false);
		GameEventDispatcher.AddListener(PlayerDeadEvent.NAME, OnPlayerDead);
		if (MonoBehaviorSingleton<GUI3DManager>.IsAvailable())
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
		}
	}

	protected override void Destroy()
	{
		GameEventDispatcher.RemoveListener(PlayerDeadEvent.NAME, OnPlayerDead);
		if (MonoBehaviorSingleton<GUI3DManager>.IsInitialized())
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState -= OnChangeState;
		}
		foreach (Mission m in missions)
		{
			m.Clear();
		}
	}

	public float GetMultiplierForIteration(int iteration)
	{
		if (multiplierPerIteration.Length == 0)
		{
			return 1f;
		}
		return multiplierPerIteration[Mathf.Clamp(iteration, 0, multiplierPerIteration.Length - 1)];
	}

	public Mission GetActiveMission(int index)
	{
		if (index < 0 || index >= activeMissions.Length)
		{
			return null;
		}
		return activeMissions[index];
	}

	public List<Mission> GetActiveMissions()
	{
		List<Mission> list = new List<Mission>();
		foreach (Mission m in activeMissions)
		{
			if (m != null)
			{
				list.Add(m);
			}
		}
		return list;
	}

	public List<Mission> GetActiveMissionsCompleted()
	{
		List<Mission> list = new List<Mission>();
		foreach (Mission m in activeMissions)
		{
			if (m != null && m.completed)
			{
				list.Add(m);
			}
		}
		return list;
	}

	public bool GetNewMissionsSinceSessionStarted()
	{
		return newMissionsSinceSessionStarted;
	}

	/// <summary>
	/// A run starts: missions completed in the last one are replaced, and the active missions start
	/// their session (per-session progress restarts, goals already met complete). In a game mode
	/// without missions they stop listening until a run that has them.
	/// </summary>
	public void SessionStarted()
	{
		newMissionsSinceSessionStarted = false;
		ReplaceCompletedMissions(false);
		bool allowed = !SceneUtils.IsCurrentSceneInGame() || GameModeManager.AllowMissions();
		foreach (Mission m in GetActiveMissions())
		{
			if (!allowed)
			{
				m.Deactivated();
				continue;
			}
			if (!m.missionActive)
			{
				m.Activated(this, m.iteration, m.difficulty, false);
			}
			m.SessionStarted();
		}
	}

	/// <summary>
	/// Completes the mission as skipped and puts a new one in its slot.
	/// </summary>
	public void SkipMission(Mission mission)
	{
		mission.SkipMission();
		ReplaceCompletedMissions(true);
	}

	public void MissionCompleted(Mission mission, bool isSkip)
	{
		GameData gd = PlayerAccount.GameData;
		gd.SetMissionComplete(mission.id);
		if (mission.rewardType == MissionRewardType.Skullies)
		{
			gd.PlayerSoftCash += mission.rewardAmount;
		}
		if (MonoBehaviorSingleton<SoundManager>.IsAvailable() && MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive("SoundListInGame"))
		{
			MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_MISSION_COMPLETE);
		}
		MonoBehaviorSingleton<LevelUpManager>.Instance.AddXP(1);
		SaveMissionsStateToGameData();
		gd.Save();
	}

	public void MissionProgress(Mission mission, bool reportProgress)
	{
	}

	public void SaveMissionsStateToGameData()
	{
		GameData gd = PlayerAccount.GameData;
		gd.SetActiveMissionsCount(activeMissions.Length);
		for (int i = 0; i < activeMissions.Length; i++)
		{
			if (activeMissions[i] != null)
			{
				gd.SetActiveMissionProgress(i, activeMissions[i]);
			}
		}
	}

	private void LoadMissionsStateFromGameData()
	{
		GameData gd = PlayerAccount.GameData;
		foreach (int id in gd.GetCompletedMissions())
		{
			Mission m = FindMission(id);
			if (m != null)
			{
				m.completed = true;
			}
		}
		GameData.MissionProgress[] progress = gd.GetActiveMissionProgress();
		if (progress == null)
		{
			return;
		}
		for (int i = 0; i < progress.Length && i < activeMissions.Length; i++)
		{
			Mission m = (progress[i] != null) ? FindMission(progress[i].id) : null;
			if (m != null && !IsActive(m))
			{
				m.progress = progress[i].progress;
				m.iteration = progress[i].iteration;
				m.difficulty = progress[i].difficulty;
				m.ValidateState();
				m.Activated(this, m.iteration, m.difficulty, false);
				activeMissions[i] = m;
			}
		}
	}

	private void OnChangeState(string state)
	{
		if (lastState == missionCompleteState && state != missionCompleteState)
		{
			ReplaceCompletedMissions(true);
		}
		lastState = state;
	}

	private void OnPlayerDead(object sender, GameEvent e)
	{
		foreach (Mission m in GetActiveMissions())
		{
			m.LifeLost();
		}
	}

	/// <summary>
	/// Frees the slots of completed missions and fills every free slot with a mission that can be
	/// activated; asNew marks the missions given as new since the session started.
	/// </summary>
	private void ReplaceCompletedMissions(bool asNew)
	{
		bool changed = false;
		for (int i = 0; i < activeMissions.Length; i++)
		{
			if (activeMissions[i] != null && activeMissions[i].completed)
			{
				activeMissions[i].Deactivated();
				activeMissions[i] = null;
				changed = true;
			}
		}
		for (int i = 0; i < activeMissions.Length; i++)
		{
			if (activeMissions[i] == null)
			{
				Mission m = PickMission();
				if (m != null)
				{
					GameData gd = PlayerAccount.GameData;
					m.Activated(this, gd.MissionsIteration, m.difficulty, true);
					activeMissions[i] = m;
					changed = true;
					if (asNew)
					{
						newMissionsSinceSessionStarted = true;
					}
				}
			}
		}
		if (changed)
		{
			SaveMissionsStateToGameData();
		}
	}

	/// <summary>
	/// High-priority missions first, then in order; a mission must not be completed, its required
	/// mission must be, and it must accept activation at the rolled difficulty (or a lower one).
	/// With none left and every repeatable mission completed or active, the next iteration starts.
	/// </summary>
	private Mission PickMission()
	{
		Mission m = FindMissionToActivate();
		if (m == null && StartNextIteration())
		{
			m = FindMissionToActivate();
		}
		return m;
	}

	private Mission FindMissionToActivate()
	{
		int iteration = PlayerAccount.GameData.MissionsIteration;
		for (int difficulty = RollDifficulty(); difficulty >= 0; difficulty--)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				bool highPriority = (pass == 0);
				foreach (Mission m in missions)
				{
					if (m.highPriority == highPriority && !m.completed && !IsActive(m) &&
						(m.requiresMission == null || m.requiresMission.completed) &&
						m.CanBeActivated(iteration, difficulty) && !m.AlreadyCompleted())
					{
						m.difficulty = difficulty;
						return m;
					}
				}
			}
		}
		return null;
	}

	private bool StartNextIteration()
	{
		bool any = false;
		foreach (Mission m in missions)
		{
			if (!m.dontReapeat)
			{
				if (!m.completed && !IsActive(m))
				{
					return false;
				}
				any |= !IsActive(m);
			}
		}
		if (!any)
		{
			return false;
		}
		GameData gd = PlayerAccount.GameData;
		gd.MissionsIteration++;
		List<Mission> completed = new List<Mission>();
		foreach (Mission m in missions)
		{
			if (!m.dontReapeat && !IsActive(m))
			{
				m.Init();
			}
			if (m.completed)
			{
				completed.Add(m);
			}
		}
		gd.SetCompletedMissions(completed.ToArray());
		return true;
	}

	private int RollDifficulty()
	{
		if (difficultyByUserLevel.Length == 0)
		{
			return 0;
		}
		int level = Mathf.Clamp(PlayerAccount.GameData.Level, 0, difficultyByUserLevel.Length - 1);
		return difficultyByUserLevel[level].GetDifficulty();
	}

	private bool IsActive(Mission mission)
	{
		return System.Array.IndexOf(activeMissions, mission) >= 0;
	}

	private Mission FindMission(int id)
	{
		foreach (Mission m in missions)
		{
			if (m.id == id)
			{
				return m;
			}
		}
		return null;
	}
}
