using UnityEngine;

/// <summary>
/// The player's death: the ragdoll goes limp and the camera follows it. After the death time one
/// life is lost; with lives left the avatar respawns, with none the run ends (GameLogic.EndGame
/// routes to the resurrect offer or the mode's result screen) and the score is registered.
/// </summary>
public class ActPlayerDead : AvatarAction
{
	private bool counted;

	public ActPlayerDead(Avatar avatar) : this(ActionCode.DEAD, avatar)
	{
	}

	protected ActPlayerDead(ActionCode code, Avatar avatar) : base(code, avatar)
	{
	}

	protected virtual AvatarDeathType GetDeathType()
	{
		return flags.deathType == AvatarDeathType.None ? AvatarDeathType.Obstacle : flags.deathType;
	}

	public override void OnEnter(ActionCode from)
	{
		counted = false;
		flags.deathType = GetDeathType();
		flags.dead = true;
		flags.deathCamVerticalInitialDistance = physics.IsOverTrack() ? Mathf.Max(physics.GetHeightAboveTrack(), 0f) : 0f;
		flags.travelledDistanceSinceLastAccident = 0f;
		flags.travelledDistanceSinceLastAccidentPartial = 0f;
		avatar.DropVehicle();
		PlayerAvatar player = Player;
		if (player != null)
		{
			player.adrenaline.Lose();
			if (player.ragdoll)
			{
				player.ragdoll.EnableRagdoll(physics.velocity);
				player.avatarDeadTransformToFollow = player.ragdoll.GetRootBone();
			}
		}
		OnDeathStart();
	}

	/// <summary>
	/// How the body moves at first: it stops where it hit.
	/// </summary>
	protected virtual void OnDeathStart()
	{
		physics.velocity = Vector3.zero;
	}

	public override void OnUpdate(float dt)
	{
		physics.Integrate(dt, true);
		if (!counted && ActionTime >= attributes.DeathTime)
		{
			counted = true;
			CountDeath();
		}
	}

	private void CountDeath()
	{
		GameEventDispatcher.Dispatch(avatar, new PlayerDeadEvent());
		if (avatar.inventory.LoseLife())
		{
			if (MonoBehaviorSingletonGUI3D<LifeLostManager>.Instance != null)
			{
				MonoBehaviorSingletonGUI3D<LifeLostManager>.Instance.LifeLost(avatar.inventory.GetLives());
			}
			return;
		}
		flags.waitingResurrect = true;
		PlayerAvatar player = Player;
		if (player != null && MonoBehaviorSingleton<GameLogic>.IsAvailable())
		{
			MonoBehaviorSingleton<GameLogic>.Instance.RegisterDeathScore(player.score.Score);
			MonoBehaviorSingleton<GameLogic>.Instance.EndGame();
		}
	}
}
