using UnityEngine;

/// <summary>
/// A racer: NpcIA and its NpcState steer it through the blackboard, and it dies on the track like
/// the player; its manager takes it back when it is gone. When the player passes it, the
/// missions hear that it was left behind.
/// </summary>
public class NpcAvatar : Avatar
{
	public NpcType npcType;
	public float alignTangentDistanceTolerance = 0.1f;
	public float detectCollisionDistance = 30f;
	public float detectJumpDistance = 20f;
	public float maxChunkCenterDistance = 0.8f;

	private NpcBlackboard blackboard;
	private NpcIA ia;
	private NpcState npcState;
	private bool leftBehind;

	public override void Initialize()
	{
		blackboard = new NpcBlackboard();
		blackboard.alignTangentDistanceTolerance = alignTangentDistanceTolerance;
		blackboard.detectCollisionDistance = detectCollisionDistance;
		blackboard.detectJumpDistance = detectJumpDistance;
		blackboard.maxChunkCenterDistance = maxChunkCenterDistance;
		ia = new NpcIA();
		npcState = NpcStates.idle;
		base.Initialize();
	}

	protected override AvatarInput CreateInput()
	{
		return new NpcAvatarInput(blackboard);
	}

	protected override AvatarStateMachine CreateStateMachine()
	{
		return new NpcStateMachine();
	}

	protected override void OnReset(bool newGame)
	{
		blackboard.Jump = false;
		blackboard.HorizontalRotation = 0f;
		blackboard.alignTangentDistance = 0f;
		blackboard.avoidingObstacle = false;
		npcState = NpcStates.idle;
		leftBehind = false;
	}

	/// <summary>
	/// Fills the blackboard with where the racer is and lets its steering decide the next input.
	/// </summary>
	protected override void OnFixedUpdate()
	{
		if (!Alive || physics.lastChunkBelowHitInfo.chunk == null)
		{
			return;
		}
		TrackChunkHitInfo hit = physics.lastChunkBelowHitInfo;
		blackboard.state = avatarStateMachine.GetCurrentState();
		blackboard.stateTime = avatarStateMachine.GetCurrentActionTime();
		blackboard.lastHitInfo = hit;
		blackboard.normalizedTangentDistance = hit.waypoint.halfWidth > 0f ? hit.pathTangetDistance / hit.waypoint.halfWidth : 0f;
		blackboard.position = trans.position;
		blackboard.forward = physics.Forward;

		PlayerAvatar player = CharHelper.GetAvatar();
		if (!leftBehind && player != null && player.Alive && player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute > hit.pathDistanceAbsolute)
		{
			leftBehind = true;
			GameEventDispatcher.Dispatch(this, new NpcBehidEvent(npcType));
		}

		npcState = ia.Update(blackboard, npcState);
		npcState = npcState.Update(blackboard);
	}

	/// <summary>
	/// Called by the dead racer's action once it is gone from the run.
	/// </summary>
	public void Died()
	{
		if (MonoBehaviorSingleton<NpcManager>.IsAvailable())
		{
			MonoBehaviorSingleton<NpcManager>.Instance.OnNpcDied(this);
		}
	}
}
