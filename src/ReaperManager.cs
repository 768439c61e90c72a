using UnityEngine;

/// <summary>
/// The reaper: after the player has run into walls often enough (the difficulty's
/// reaperMaxPlayerHitWalls) it appears behind the player and rides after it at its own speed.
/// A player slower than the reaper is caught and killed; one in the air when caught is missed and
/// gains a head start again; one that gets far enough ahead leaves it behind. Riding near it
/// counts for the missions, and its coming gives adrenaline.
/// </summary>
public class ReaperManager : MonoBehaviorSingleton<ReaperManager>
{
	public Transform reaper;
	public float spawnDistance = 50f;
	public float speed = 27f;
	public float nearDistance = 15f;
	public float hitDistance = 2f;
	public float leaveDistance = 80f;

	private bool active;
	private ReaperState state = ReaperState.NearPlayerWaiting;
	private float distanceBehind;
	private int playerHitWalls;
	private ActionCode lastPlayerState = ActionCode.NONE;

	public bool Active
	{
		get { return active; }
	}

	public ReaperState State
	{
		get { return state; }
	}

	public float DistanceBehind
	{
		get { return distanceBehind; }
	}

	public void Reset()
	{
		active = false;
		state = ReaperState.NearPlayerWaiting;
		distanceBehind = spawnDistance;
		playerHitWalls = 0;
		lastPlayerState = ActionCode.NONE;
		Show(false);
	}

	public void FixedUpdate()
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (PauseManager.Pause || player == null || !player.Alive || !GameModeManager.AllowReaper())
		{
			return;
		}
		ParametersByDifficulty parameters = MonoBehaviorSingleton<DifficultyParameters>.Instance.GetParametersByDifficulty();

		ActionCode playerState = player.avatarStateMachine.GetCurrentState();
		if (playerState == ActionCode.HIT_WALL && lastPlayerState != ActionCode.HIT_WALL)
		{
			playerHitWalls++;
		}
		lastPlayerState = playerState;

		if (!active)
		{
			if (playerHitWalls >= parameters.reaperMaxPlayerHitWalls)
			{
				active = true;
				distanceBehind = spawnDistance;
				state = ReaperState.NearPlayerWaiting;
				player.adrenaline.Add(parameters.adrReaperSpawn);
				Show(true);
			}
			return;
		}

		float dt = Time.deltaTime;
		distanceBehind -= (speed * parameters.reaperSpeedMultiplier - player.physics.GetSpeed()) * dt;
		if (distanceBehind <= hitDistance)
		{
			state = ReaperState.HitPlayer;
			if (player.physics.IsOnFloor())
			{
				state = ReaperState.HitPlayerSuccess;
				player.Kill((int)AvatarDeathType.KilledByReaper);
				active = false;
				playerHitWalls = 0;
				Show(false);
				return;
			}
			state = ReaperState.HitPlayerMiss;
			distanceBehind = spawnDistance;
		}
		else if (distanceBehind >= leaveDistance)
		{
			active = false;
			playerHitWalls = 0;
			Show(false);
			return;
		}
		else
		{
			state = distanceBehind <= nearDistance ? ReaperState.NearPlayer : ReaperState.NearPlayerWaiting;
		}

		if (state == ReaperState.NearPlayer)
		{
			float ridden = Mathf.Max(player.physics.GetSpeed(), 0f) * dt;
			player.flags.reaperCloseDistance += ridden;
			player.flags.reaperCloseDistancePartial += ridden;
		}
		if (reaper != null)
		{
			reaper.position = player.trans.position - player.physics.Forward * distanceBehind;
			reaper.rotation = player.trans.rotation;
		}
	}

	private void Show(bool show)
	{
		if (reaper != null)
		{
			reaper.gameObject.SetActive(show);
		}
	}
}
