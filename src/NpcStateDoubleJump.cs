/*
 * Requests a jump while sliding or sprinting, a second one once a jump has lasted over 0.25 s, and
 * hands back idle in any other action, including the double jump itself.
 */
using UnityEngine;

public class NpcStateDoubleJump : NpcState
{
    public NpcStateDoubleJump()
    {
    }

    public override NpcState Update(NpcBlackboard blackboard)
    {
        if (blackboard.state == ActionCode.SLIDING || blackboard.state == ActionCode.SPRINTING)
        {
            blackboard.Jump = true;
        }
        else if (blackboard.state == ActionCode.JUMPING)
        {
            if (blackboard.stateTime > 0.25f)
            {
                blackboard.Jump = true;
            }
        }
        else
        {
            return NpcStates.idle;
        }
        return this;
    }
}
