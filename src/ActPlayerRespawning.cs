using UnityEngine;

/// <summary>
/// Back to life after a death with lives left, or a resurrect: the avatar is carried back to the
/// middle of the track (SPLINE), past any water, dropped straight onto it (FALL), so that a death at
/// the track's end or a hole's edge lands it on the track, and rides on once it lands.
/// </summary>
public class ActPlayerRespawning : AvatarAction
{
	private const float CARRY_TIME = 0.5f;
	private const float DROP_HEIGHT = 4f;

	private ActRespawningState respawnState = ActRespawningState.DONE;
	private Vector3 carryFrom;
	private Vector3 carryTo;

	public ActPlayerRespawning(Avatar avatar) : base(ActionCode.RESPAWNING, avatar)
	{
	}

	public ActRespawningState RespawnState
	{
		get { return respawnState; }
	}

	public override void OnEnter(ActionCode from)
	{
		if (flags.waitingResurrect)
		{
			flags.waitingResurrect = false;
			flags.numberOfUsedResurrects++;
		}
		flags.dead = false;
		flags.deathType = AvatarDeathType.None;
		flags.hitWall = flags.touchedByAcid = flags.touchedByLava = false;
		flags.sideImpactSpeed = 0f;

		PlayerAvatar player = Player;
		if (player != null)
		{
			if (player.ragdoll)
			{
				player.ragdoll.DisableRagdoll();
			}
			player.avatarDeadTransformToFollow = avatar.trans;
		}

		TrackChunkHitInfo hit = physics.lastChunkBelowHitInfo;
		// Water has no floor to land on: the avatar is carried on to the next chunk that has one.
		TrackChunkBehavior next;
		while (hit.chunk != null && !hit.chunk.trackMeshGenerator.hasFloor && (next = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetNextChunkBehavior(hit.chunk)) != null)
		{
			hit = physics.lastChunkBelowHitInfo = next.chunk.CalculateHitInfo(0f);
		}
		carryFrom = avatar.trans.position;
		carryTo = hit.chunk != null ? hit.waypoint.position + hit.waypoint.normal * DROP_HEIGHT : carryFrom + Vector3.up * DROP_HEIGHT;
		physics.velocity = Vector3.zero;
		physics.LeaveFloor();
		respawnState = ActRespawningState.SPLINE;
	}

	public override void OnUpdate(float dt)
	{
		switch (respawnState)
		{
		case ActRespawningState.SPLINE:
			avatar.trans.position = Vector3.Lerp(carryFrom, carryTo, Mathf.Clamp01(ActionTime / CARRY_TIME));
			if (ActionTime >= CARRY_TIME)
			{
				physics.UpdateLastChunkBelowInfo();
				respawnState = ActRespawningState.FALL;
			}
			break;
		case ActRespawningState.FALL:
			physics.Integrate(dt, true);
			if (physics.IsOnFloor())
			{
				physics.velocity = physics.Forward * attributes.MinSpeed;
				respawnState = ActRespawningState.DONE;
				sm.SwitchTo(ActionCode.SLIDING);
			}
			break;
		}
	}
}
