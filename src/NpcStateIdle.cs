/*
 * Holds steering straight and switches to moveToTheSide once normalizedTangentDistance leaves
 * alignTangentDistance ± tolerance: with a target of 0.9 and tolerance 0.1, 1.05 sets
 * moveDirection -1 and 0.7 sets +1.
 */
using UnityEngine;

public class NpcStateIdle : NpcState
{
    public NpcStateIdle()
    {
    }

    public override NpcState Update(NpcBlackboard blackboard)
    {
        blackboard.HorizontalRotation = 0f;

        if (blackboard.normalizedTangentDistance > blackboard.alignTangentDistance + blackboard.alignTangentDistanceTolerance)
        {
            blackboard.moveDirection = -1f;
            return NpcStates.moveToTheSide;
        }
        else if (blackboard.normalizedTangentDistance < blackboard.alignTangentDistance - blackboard.alignTangentDistanceTolerance)
        {
            blackboard.moveDirection = 1f;
            return NpcStates.moveToTheSide;
        }
        return this;
    }
}
