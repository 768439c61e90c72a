/*
 * NpcBlackboard is the per-NPC data that NpcIA and the states share, holding sensed inputs plus
 * steering outputs. Each NpcState's Update returns the state to use next, or itself to stay.
 */
using UnityEngine;

public class NpcBlackboard
{
    public float alignTangentDistanceTolerance;
    public float detectCollisionDistance;
    public float detectJumpDistance;
    public float maxChunkCenterDistance;

    public ActionCode state;
    public float stateTime;

    public TrackChunkHitInfo lastHitInfo;
    public float normalizedTangentDistance;

    public Vector3 position;
    public Vector3 forward;

    public float alignTangentDistance;
    public float moveDirection;

    public bool avoidingObstacle = false;
    public float dontJumpToAvoidObstacleCooldownTime = 0f;

    public float HorizontalRotation;
    public bool Jump;

    public bool UseVehicle;
}

public class NpcState
{
    public NpcState()
    {
    }

    public virtual NpcState Update(NpcBlackboard blackboard)
    {
        return this;
    }
}

public class NpcStates
{
    public NpcStates()
	{
	}

    /// <summary>
    /// These single static instances are shared by every NPC, so the states hold no per-NPC data
    /// and are compared by reference, as NpcIA does.
    /// </summary>
    public static NpcStateIdle idle = new NpcStateIdle();
    public static NpcStateMoveToSide moveToTheSide = new NpcStateMoveToSide();
    public static NpcStateDoubleJump doubleJump = new NpcStateDoubleJump();
}
