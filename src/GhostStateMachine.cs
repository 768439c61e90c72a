/*
 * Builds the state machine that drives a ghost avatar's actions from the animation flags of its
 * replayed samples. InitActions registers ghost variants of sliding, jumping, double jumping,
 * braking, sprinting, jetpack use, wall hits and death, plus waiting for the versus start and the
 * finished state. InitEventMatrix adds transitions from all states, each guarded by an event that
 * tests one recorded flag for a given vehicle type. For sliding, the guard instead tests that
 * AnythingSliding is absent. The same three-entry list of waiting, finished and dead is passed
 * with every transition.
 */
using UnityEngine;

public class GhostStateMachine : AvatarStateMachine
{
	/// <summary>
	/// Each action is created with this machine's avatar. Snowmobile counterparts exist for
	/// sliding, jumping, double jumping and braking, but not for sprinting.
	/// </summary>
	protected override void InitActions()
	{
		// Create Actions.
		AddAction(new ActGhostSliding(avatar));
		AddAction(new ActGhostJumping(avatar));
		AddAction(new ActGhostDoubleJumping(avatar));
		AddAction(new ActGhostBraking(avatar));
		AddAction(new ActGhostSprinting(avatar));
		AddAction(new ActGhostSnowmobileSliding(avatar));
		AddAction(new ActGhostSnowmobileJumping (avatar));
		AddAction(new ActGhostSnowmobileDoubleJumping(avatar));
		AddAction(new ActGhostSnowmobileBraking (avatar));
		AddAction(new ActGhostUsingJetpack(avatar));
		AddAction(new ActGhostHitWall(avatar));
		AddAction(new ActGhostDead (avatar));
		AddAction(new ActWaitingVersusStart(avatar));
		AddAction(new ActGhostVersusFinished(avatar));
	}
	
	protected override void InitEventMatrix()
	{
		// Common transitions
		ActionCode[] anyAction = new ActionCode[] { ActionCode.WAITING_VERSUS_START, ActionCode.VERSUS_FINISHED, ActionCode.DEAD };
		// End-of-race and death transitions are registered before the movement ones, once for each
		// of the four vehicle types: none, snowmobile, jetpack and bird.
		AddEventTransitionFromAllStates(ActionCode.VERSUS_FINISHED, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.EndRaceHit, EventCode.EVN_VERSUS_END_HIT, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.VERSUS_FINISHED, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.EndRaceHit, EventCode.EVN_VERSUS_END_HIT, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.VERSUS_FINISHED, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.EndRaceHit, EventCode.EVN_VERSUS_END_HIT, VehicleType.Jetpack), anyAction);
		AddEventTransitionFromAllStates(ActionCode.VERSUS_FINISHED, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.EndRaceHit, EventCode.EVN_VERSUS_END_HIT, VehicleType.Bird), anyAction);
		AddEventTransitionFromAllStates(ActionCode.DEAD, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Dead, EventCode.EVN_DEAD, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.DEAD, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Dead, EventCode.EVN_DEAD, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.DEAD, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Dead, EventCode.EVN_DEAD, VehicleType.Jetpack), anyAction);
		AddEventTransitionFromAllStates(ActionCode.DEAD, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Dead, EventCode.EVN_DEAD, VehicleType.Bird), anyAction);
		// Add more transitions from any state based on event!
		AddEventTransitionFromAllStates(ActionCode.SLIDING, new EvnGhostCheckNoFlag(GhostRecorderAnimationFlags.AnythingSliding, EventCode.EVN_NONE, VehicleType.None), anyAction);
		// Movement transitions pair a recorded flag with its event code for a single vehicle type.
		// The sliding entries instead use EvnGhostCheckNoFlag with AnythingSliding and EVN_NONE.
		AddEventTransitionFromAllStates(ActionCode.JUMPING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Jumping, EventCode.EVN_JUMP, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.DOUBLE_JUMPING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.DoubleJumping, EventCode.EVN_DJUMP, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.BRAKING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Braking, EventCode.EVN_BRAKE, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SPRINTING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Sprinting, EventCode.EVN_SPRINT, VehicleType.None), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SNOWMOBILE_SLIDING, new EvnGhostCheckNoFlag(GhostRecorderAnimationFlags.AnythingSliding, EventCode.EVN_NONE, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SNOWMOBILE_JUMPING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Jumping, EventCode.EVN_JUMP, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.DoubleJumping, EventCode.EVN_DJUMP, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SNOWMOBILE_BRAKING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Braking, EventCode.EVN_BRAKE, VehicleType.Snowmobile), anyAction);
		AddEventTransitionFromAllStates(ActionCode.SNOWMOBILE_SLIDING, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.Sprinting, EventCode.EVN_SPRINT, VehicleType.Snowmobile), anyAction);
		// Jetpack use is registered only for the jetpack vehicle type, and wall hits only for no
		// vehicle.
		AddEventTransitionFromAllStates(ActionCode.USING_JETPACK, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.UsingJetpack, EventCode.EVN_USE_JETPACK, VehicleType.Jetpack), anyAction);
		AddEventTransitionFromAllStates(ActionCode.HIT_WALL, new EvnGhostCheckFlag(GhostRecorderAnimationFlags.HitWall, EventCode.EVN_HIT_WALL, VehicleType.None), anyAction);
	}
}
