using UnityEngine;

/// <summary>
/// The versus race of the current run, chosen by LevelStartPreferences: the riders wait at the
/// line through the start countdown (the semaphore), then the race clock runs and the ghosts set
/// off. Crossing the finish line (VersusTrackGenerator.EndFlagPosition) before every ghost wins.
/// Then a won single-player stage opens the next one and gives its rewards the first time; a
/// multiplayer run sends the match (the recorded run) or the reply to a received one.
/// </summary>
public class VersusManager : MonoBehaviorSingleton<VersusManager>
{
	/// <summary>
	/// Seconds the riders wait at the start line.
	/// </summary>
	public float startDelay = 4f;

	private VersusData currentVersus;
	private float startDelayTime;
	private bool raceStarted;
	private bool playerFinished;
	private bool currentVersusWon;
	private bool resultSent;

	public VersusData CurrentVersus
	{
		get { return currentVersus; }
	}

	public VersusSinglePlayerData CurrentVersusSinglePlayer
	{
		get { return currentVersus as VersusSinglePlayerData; }
	}

	public VersusMultiplayerData CurrentVersusMultiplayer
	{
		get { return currentVersus as VersusMultiplayerData; }
	}

	public bool IsVersusActive
	{
		get { return currentVersus != null; }
	}

	public bool CurrentVersusWon
	{
		get { return currentVersusWon; }
	}

	/// <summary>
	/// Seconds of the start countdown left; 0 once the race runs.
	/// </summary>
	public float StartDelayTime
	{
		get { return startDelayTime; }
	}

	/// <summary>
	/// The countdown left as a part of the whole: 1 at the start, 0 when the race starts.
	/// </summary>
	public float StartDelayTimeNormalized
	{
		get { return startDelay > 0 ? startDelayTime / startDelay : 0f; }
	}

	/// <summary>
	/// Called by GameLogic.Reset for every run (a retry is a new run of the same race).
	/// </summary>
	public void SessionStarted()
	{
		currentVersus = null;
		switch (GameModeManager.GetMode())
		{
			case GameMode.VersusSinglePlayer:
				currentVersus = LevelStartPreferences.VersusData;
				break;
			case GameMode.VersusMultiplayerSendMatch:
				VersusMultiplayerData sending = LevelStartPreferences.VersusData as VersusMultiplayerData;
				if (sending != null)
				{
					// One match for all the tries until it is sent.
					if (sending.matchData == null || resultSent)
					{
						sending.matchData = new VersusMatchData();
						sending.matchData.VersusId = sending.id;
						sending.matchData.Seed = sending.track.seed;
						if (LevelStartPreferences.MultiplayerSendMatchFriend != null)
						{
							sending.matchData.ReceiverId = LevelStartPreferences.MultiplayerSendMatchFriend.Id;
						}
					}
					sending.matchData.SenderRetries++;
				}
				currentVersus = sending;
				break;
			case GameMode.VersusMultiplayerReplyMatch:
				VersusMatchData received = LevelStartPreferences.MatchData;
				VersusMultiplayerData replying = received == null ? null : MonoBehaviorSingleton<VersusListManager>.Instance.GetMultiplayerById(received.VersusId);
				if (replying != null)
				{
					// The receiver races the sender's track.
					replying.matchData = received;
					replying.track.seed = received.Seed;
					received.ReceiverRetries++;
				}
				currentVersus = replying;
				break;
		}

		startDelayTime = startDelay;
		raceStarted = false;
		playerFinished = false;
		currentVersusWon = false;
		resultSent = false;

		if (currentVersus != null && MonoBehaviorSingletonGUI3D<VersusSemaphoreGUI>.Instance)
		{
			MonoBehaviorSingletonGUI3D<VersusSemaphoreGUI>.Instance.Show();
		}
	}

	/// <summary>
	/// A rider was reset: in a race it waits at the line until the countdown is over.
	/// </summary>
	public void OnAvatarReset(Avatar avatar)
	{
		if (currentVersus != null && !raceStarted && avatar.avatarStateMachine.HasAction(ActionCode.WAITING_VERSUS_START))
		{
			avatar.avatarStateMachine.SwitchTo(ActionCode.WAITING_VERSUS_START);
		}
	}

	public void FixedUpdate()
	{
		if (currentVersus == null || PauseManager.Pause)
		{
			return;
		}

		if (!raceStarted)
		{
			startDelayTime = Mathf.Max(startDelayTime - Time.deltaTime, 0f);
			if (startDelayTime <= 0f)
			{
				raceStarted = true;
				GameLogic.ResumeRaceTime();
				MonoBehaviorSingleton<GhostManager>.Instance.StartRace();
			}
			return;
		}

		PlayerAvatar player = CharHelper.GetAvatar();
		if (!playerFinished && player.Alive
			&& player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute >= VersusTrackGenerator.Instance.EndFlagPosition)
		{
			playerFinished = true;
			currentVersusWon = !AnyGhostFinished();
			player.avatarStateMachine.SwitchTo(ActionCode.VERSUS_FINISHED);
			GameEventDispatcher.Dispatch(this, new VersusFinishedEvent());
			if (currentVersusWon && CurrentVersusSinglePlayer != null)
			{
				StageWon(CurrentVersusSinglePlayer);
			}
		}

		if (!resultSent && CurrentVersusMultiplayer != null)
		{
			SendResult(player);
		}
	}

	private bool AnyGhostFinished()
	{
		foreach (GhostAvatar ghost in MonoBehaviorSingleton<GhostManager>.Instance.GetGhosts())
		{
			if (ghost.flags.versusEndHit)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The first win of the player's next stage opens the one after it and gives its rewards.
	/// </summary>
	private void StageWon(VersusSinglePlayerData stage)
	{
		if (stage.stageNumber - 1 != PlayerAccount.GameData.VersusSinglePlayerStage)
		{
			return;
		}
		PlayerAccount.GameData.VersusSinglePlayerStage = stage.stageNumber;
		GiveReward(stage.reward1);
		GiveReward(stage.reward2);
	}

	private static void GiveReward(VersusRewardData data)
	{
		if (data == null || data.rewardType == RewardsManager.RewardType.None)
		{
			return;
		}
		RewardsManager.Reward reward = new RewardsManager.Reward();
		reward.Type = data.rewardType;
		reward.ItemId = data.itemId;
		reward.Count = data.amount;
		MonoBehaviorSingleton<RewardsManager>.Instance.GiveReward(reward);
	}

	/// <summary>
	/// A sender's match goes once its finish is recorded (the recording's last sample is the
	/// finish). A receiver's reply goes at the finish, or at a death with no tries left.
	/// </summary>
	private void SendResult(PlayerAvatar player)
	{
		VersusMatchData matchData = CurrentVersusMultiplayer.matchData;
		if (matchData == null)
		{
			return;
		}
		if (GameModeManager.GetMode() == GameMode.VersusMultiplayerSendMatch)
		{
			if (!currentVersusWon || !RecordingFinished())
			{
				return;
			}
			resultSent = true;
			matchData.SenderEndTimeMs = (int)player.flags.versusEndHitRaceTimeMs;
			matchData.SetSenderPath(MonoBehaviorSingleton<GhostRecorder>.Instance.RecordedPositions.ToArray());
			matchData.SetSenderDescription(PlayerDescription());
			VersusMatchDataManager.SendMatchToServer(matchData, OnSendMatchResponse);
		}
		else
		{
			if (playerFinished)
			{
				matchData.ReceiverEndTimeMs = (int)player.flags.versusEndHitRaceTimeMs;
			}
			else if (player.Alive || matchData.GetReceiverRetriesLeft() > 0)
			{
				return;
			}
			resultSent = true;
			VersusMatchDataManager.SendMatchReplyToServer(matchData, null);
		}
	}

	private static bool RecordingFinished()
	{
		System.Collections.Generic.List<GhostRecordedPosition> recorded = MonoBehaviorSingleton<GhostRecorder>.Instance.RecordedPositions;
		return recorded.Count > 0 && (recorded[recorded.Count - 1].animationFlags & GhostRecorderAnimationFlags.EndRaceHit) != 0;
	}

	/// <summary>
	/// The player's rider as the receiver will see it: the character and the gear worn.
	/// </summary>
	private static GhostAvatarDescription PlayerDescription()
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		GhostAvatarDescription description = new GhostAvatarDescription();
		description.characterId = ItemId(shop.GetCurrentCharacter());
		description.hat = ItemId(shop.GetCurrentHat());
		description.scarf = ItemId(shop.GetCurrentScarf());
		description.snowboard = ItemId(shop.GetCurrentSnowboard());
		description.snowmobile = ItemId(shop.GetCurrentSnowmobile());
		description.jetpack = ItemId(shop.GetCurrentJetpack());
		description.bird = ItemId(shop.GetCurrentAirMount());
		return description;
	}

	private static int ItemId(ItemInfo item)
	{
		return item != null ? item.Id : 0;
	}

	/// <summary>
	/// A sent match is one of the day's free matches, or costs the gems the player agreed to.
	/// </summary>
	private void OnSendMatchResponse(bool res, string matchId)
	{
		if (!res)
		{
			return;
		}
		if (PlayerAccount.GameData.AvailableMultiplayerMatchesCount > 0)
		{
			PlayerAccount.GameData.IncrementPlayedMultiplayerMatchesCount();
		}
		else
		{
			PlayerAccount.GameData.PlayerHardCash -= PlayerAccount.GameData.MultiplayerMatchCostInGems;
		}
	}
}
