/*
 * Configures the NPC avatar state machine. InitActions registers the action objects, and
 * InitEventMatrix lists the transitions, each as a source ActionCode, a target ActionCode and the
 * event for that edge. Every listed source state has edges to DEAD through both EvnDead and
 * EvnDeadFall. DEAD itself is given no outgoing edge in this matrix.
 */
using UnityEngine;

public class NpcStateMachine : AvatarStateMachine {

	public NpcStateMachine()
	{
	}

    protected override void InitActions()
    {
        AddAction(new ActSliding(avatar));
        AddAction(new ActSpriting(avatar));
        AddAction(new ActJumping(avatar));
        AddAction(new ActDoubleJumping(avatar));
        AddAction(new ActOnAir(avatar));
        AddAction(new ActNpcDead(avatar));
        AddAction(new ActHitWall(avatar));
        AddAction(new ActBraking(avatar));
        AddAction(new ActSlaloming(avatar));
        AddAction(new ActWaterSkipping(avatar));
    }
	
    protected override void InitEventMatrix()
    {
        // Only SLIDING, SPRINTING and ON_AIR have an EvnJump edge, so a jump request while
        // slaloming or braking has no transition from those actions.
        AddEventTransition(ActionCode.SLIDING, ActionCode.JUMPING, new EvnJump());
		AddEventTransition(ActionCode.SLIDING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SLIDING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.SLIDING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.SLIDING, ActionCode.ON_AIR, new EvnNotOnFloor());
		AddEventTransition(ActionCode.SLIDING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.SLIDING, ActionCode.BRAKING, new EvnBrake());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SLALOMING, new EvnSlalom());

        // Slaloming and braking both return to SLIDING on EvnStopBrake; slaloming can turn into
        // braking, but braking has no edge back to slaloming.
        AddEventTransition(ActionCode.SLALOMING, ActionCode.SLIDING, new EvnStopBrake());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.BRAKING, new EvnBrake());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.ON_AIR, new EvnNotOnFloor());
        
        AddEventTransition(ActionCode.BRAKING, ActionCode.SLIDING, new EvnStopBrake());
        AddEventTransition(ActionCode.BRAKING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.BRAKING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.BRAKING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.BRAKING, ActionCode.ON_AIR, new EvnNotOnFloor());

        // Sprinting returns to SLIDING on its own stop event and can jump directly.
        AddEventTransition(ActionCode.SPRINTING, ActionCode.SLIDING, new EvnStopSprint());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.ON_AIR, new EvnNotOnFloor());

        // A jump lands back in SLIDING. DOUBLE_JUMPING is reached only from JUMPING or
        // WATER_SKIPPING and has no jump edge of its own.
        AddEventTransition(ActionCode.JUMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.JUMPING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.JUMPING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.JUMPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        AddEventTransition(ActionCode.JUMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());

        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());

        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.SLIDING, new EvnOnFloor());        
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        // This self edge lets EvnWaterSkip fire again while the NPC is already skipping.
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());

        // After a wall hit, the only exits are SLIDING on EvnHitWallEnd, or DEAD.
        AddEventTransition(ActionCode.HIT_WALL, ActionCode.SLIDING, new EvnHitWallEnd());        
        AddEventTransition(ActionCode.HIT_WALL, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.HIT_WALL, ActionCode.DEAD, new EvnDeadFall());

        // When in the air without a jump, landing returns to SLIDING, and EvnJump still leads to
        // JUMPING.
        AddEventTransition(ActionCode.ON_AIR, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.DEAD, new EvnDead());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.DEAD, new EvnDeadFall());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
    }
}
