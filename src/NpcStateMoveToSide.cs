/*
 * Steers toward a point half a tolerance short of alignTangentDistance, turning fully when 0.2 or
 * more away and proportionally when nearer, and returns idle once that point is passed.
 */
using UnityEngine;

public class NpcStateMoveToSide : NpcState
{
    public NpcStateMoveToSide()
    {
    }

    public override NpcState Update(NpcBlackboard blackboard)
    {
        float normalizedOffsetDistance = blackboard.normalizedTangentDistance - (blackboard.alignTangentDistance - blackboard.moveDirection * blackboard.alignTangentDistanceTolerance * 0.5f);
        if (normalizedOffsetDistance * blackboard.moveDirection > 0)
        {
            return NpcStates.idle;
        }
        blackboard.HorizontalRotation = Mathf.Clamp(-normalizedOffsetDistance / 0.2f, -1f, 1f);
        return this;
    }
}
