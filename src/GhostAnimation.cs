/*
 * Drives the ghost's Animator from recorded playback instead of live input. UpdateAnimation caches
 * layer 0's current and next state info and the current recorded position, then runs the update
 * steps in a fixed order, each reading those cached values. Most parameters copy bit flags from
 * the record; jumping, double jumping, sprinting, stomping and braking pass through only when no
 * vehicle is active. The versus start step runs last so it can override earlier values.
 */
using UnityEngine;

public class GhostAnimation : AvatarAnimation
{
	public GhostAvatar ghost;
	public Animator avatarAnimator;

	private AnimatorStateInfo currentState;
	private AnimatorStateInfo nextState;
	private GhostRecordedPosition rec;
	private float lastTrackRotation;
	/// <summary>
	/// Kept between frames so the braking direction eases toward each recorded value instead of
	/// snapping to it.
	/// </summary>
	private float brakingDirectionSmoothed;
	/// <summary>
	/// Set to 1 in the jetpack state, counted down in the air or forced to -1 on landing; below 0
	/// it stays put and is no longer sent.
	/// </summary>
	private float jetpackCooldown;

	public GhostAnimation()
	{
	}

	private bool IsStateJump(AnimatorStateInfo state)
	{
		return state.IsTag("jump");
	}

	private bool IsStateBounce(AnimatorStateInfo state)
	{
		return state.IsTag("bounce") || state.IsTag("bounceEnd");
	}

	public override void UpdateAnimation()
	{
		// During an Animator transition the next state lets the jump and bounce checks see a state
		// that is about to start.
		currentState = avatarAnimator.GetCurrentAnimatorStateInfo(0);
		nextState = avatarAnimator.GetNextAnimatorStateInfo(0);
		rec = ghost.ghostRecordingPlayer.currentRecordedPosition;

		UpdateJumping();
		UpdateSprinting();
		UpdateSpeed();
		UpdateTrackRotation();
		UpdateOnFloor();
		UpdateHitSomething();
		UpdateUsingVehicle();
		UpdateStomping();
		UpdateBraking();
		// While waiting for a versus start this overwrites sprinting, onfloor and normalizedSpeed
		// from the earlier steps.
		UpdateWaitingStartVersus();
	}

	private void UpdateUsingVehicle()
	{
		if (ghost.avatarStateMachine.GetCurrentState() == ActionCode.USING_JETPACK)
		{
			avatarAnimator.SetBool("usingjetpack", true);
			jetpackCooldown = 1;
		}
		else
		{
			avatarAnimator.SetBool("usingjetpack", false);
			// Example: leaving the jetpack at 1 and falling for 0.4 seconds sends 0.6; touching
			// the floor sends -1, and this block is then skipped.
			if (jetpackCooldown >= 0)
			{
				if (!avatar.physics.IsOnFloor())
				{
					jetpackCooldown -= Time.deltaTime;
				}
				else
				{
					jetpackCooldown = -1;
				}
				avatarAnimator.SetFloat("jetpackCooldown", jetpackCooldown);
			}
		}

		avatarAnimator.SetBool("onsnowmobile", avatar.ActiveVehicleType == VehicleType.Snowmobile);
	}

	private void UpdateWaitingStartVersus()
	{
		if (ghost.avatarStateMachine.GetCurrentState() == ActionCode.WAITING_VERSUS_START)
		{
			avatarAnimator.SetBool("sprinting", true);
			avatarAnimator.SetBool("onfloor", true);
			avatarAnimator.SetFloat("normalizedSpeed", 1);
		}
	}

	private void UpdateJumping()
	{
		// A double jump also sets jumping, so jumping stays true through both, while doubleJumping
		// needs the DoubleJumping flag itself.
		var jumping = avatar.ActiveVehicleType == VehicleType.None && ((rec.animationFlags & GhostRecorderAnimationFlags.Jumping) != 0 || (rec.animationFlags & GhostRecorderAnimationFlags.DoubleJumping) != 0);

		if (IsStateJump(currentState) || IsStateJump(nextState))
		{
			// We are in a jump animation state, so we don't want to reset the jump state from outside
			avatarAnimator.SetBool("jumpingStart", false);
		}
		else
		{
			avatarAnimator.SetBool("jumpingStart", jumping);
		}
		avatarAnimator.SetBool("jumping", jumping);
		avatarAnimator.SetBool("doubleJumping", avatar.ActiveVehicleType == VehicleType.None && (rec.animationFlags & GhostRecorderAnimationFlags.DoubleJumping) != 0);
	}

	private void UpdateSprinting()
	{
		avatarAnimator.SetBool("sprinting", avatar.ActiveVehicleType == VehicleType.None && (rec.animationFlags & GhostRecorderAnimationFlags.Sprinting) != 0);
	}

	private void UpdateSpeed()
	{
		float normalizedSpeed;
		// Sprinting frames divide by the sprint top speed, others by the normal one; speed 15 with
		// MaxSpeed 20 gives 0.75, and nothing clamps above 1.
		if ((rec.animationFlags & GhostRecorderAnimationFlags.Sprinting) != 0)
		{
			normalizedSpeed = ghost.ghostRecordingPlayer.currentSpeed / avatar.attributes.MaxSpeedSprinting;
		}
		else
		{
			normalizedSpeed = ghost.ghostRecordingPlayer.currentSpeed / avatar.attributes.MaxSpeed;
		}
		avatarAnimator.SetFloat("normalizedSpeed", normalizedSpeed);
	}

	private void UpdateTrackRotation()
	{
		// Takes the recorded rotation moved toward zero by at most 180 per second; 30 at deltaTime
		// 0.02 becomes 26.4, anything within 3.6 becomes 0.
		lastTrackRotation = Mathf.MoveTowards(rec.animationTrackRotation, 0, 180 * Time.deltaTime);
		avatarAnimator.SetFloat("trackRotation", lastTrackRotation);
	}

	private void UpdateOnFloor()
	{
		avatarAnimator.SetBool("onfloor", !((rec.animationFlags & GhostRecorderAnimationFlags.OnFloor) == 0));
	}

	private void UpdateHitSomething()
	{
		avatarAnimator.SetBool("hitsomething", !((rec.animationFlags & GhostRecorderAnimationFlags.HitSomething) == 0));
		var hitWall = !((rec.animationFlags & GhostRecorderAnimationFlags.HitWall) == 0);
		if (IsStateBounce(currentState) || IsStateBounce(nextState))
		{
			// We are in a bounce animation state, so we don't want to reset the bounce state from outside
			avatarAnimator.SetBool("hitwallStart", false);
		}
		else
		{
			avatarAnimator.SetBool("hitwallStart", hitWall);
		}
		avatarAnimator.SetBool("hitwall", hitWall);
		avatarAnimator.SetBool("trip", !((rec.animationFlags & GhostRecorderAnimationFlags.HitTrip) == 0));
		avatarAnimator.SetBool("recovering", !((rec.animationFlags & GhostRecorderAnimationFlags.HitRecovering) == 0));
	}

	private void UpdateStomping()
	{
		avatarAnimator.SetBool("stomping", avatar.ActiveVehicleType == VehicleType.None && (rec.animationFlags & GhostRecorderAnimationFlags.Stomping) != 0);
	}

	private void UpdateBraking()
	{
		// Moves at most 5 per second toward the recorded direction; from 0 toward 1 at deltaTime
		// 0.02 it reaches 0.1.
		brakingDirectionSmoothed = Mathf.MoveTowards(brakingDirectionSmoothed, rec.animationBrakingDirection, 5 * Time.deltaTime);

		avatarAnimator.SetFloat("brakingDirection", brakingDirectionSmoothed);
		avatarAnimator.SetBool("braking", avatar.ActiveVehicleType == VehicleType.None && (rec.animationFlags & GhostRecorderAnimationFlags.Braking) != 0);
	}
}
