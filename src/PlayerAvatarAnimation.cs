/*
 * Sets the Animator's parameters each call from the avatar's current action, vehicle, floor
 * contact, speed and steering input. Booleans choose the poses, and the "Start" flags are true
 * only in the first moments of an action. Track rotation and braking direction ease toward their
 * targets instead of jumping. After the jetpack stops, a cooldown counts down while the avatar is
 * in the air. UpdateAnimation relies on the Animator that Initialize finds in a child or adds.
 */
using UnityEngine;

/// <summary>
/// Drives the Animator of the player (and of the racers) from the live state: the same parameters
/// the ghost's animation replays from its recording.
/// </summary>
public class PlayerAvatarAnimation : AvatarAnimation
{
	private const float TRACK_ROTATION_MAX = 45f;

	public Animator avatarAnimator;

	private float trackRotation;
	private float brakingDirectionSmoothed;
	private float jetpackCooldown = -1f;

	public override void Initialize(Avatar avatar)
	{
		base.Initialize(avatar);
		if (avatarAnimator == null)
		{
			avatarAnimator = GetComponentInChildren<Animator>();
		}
		if (avatarAnimator == null)
		{
			avatarAnimator = gameObject.AddComponent<Animator>();
		}
	}

	public override void UpdateAnimation()
	{
		ActionCode state = avatar.avatarStateMachine.GetCurrentState();
		bool onFoot = avatar.ActiveVehicleType == VehicleType.None;
		bool onFloor = avatar.physics.IsOnFloor();

		bool jumping = onFoot && (state == ActionCode.JUMPING || state == ActionCode.DOUBLE_JUMPING || state == ActionCode.GRINDING_JUMPING);
		// This is true while the action is younger than two frames' delta, for example under about
		// 0.033 s at 60 fps, so it marks only the entry into the jump.
		avatarAnimator.SetBool("jumpingStart", jumping && avatar.avatarStateMachine.GetCurrentActionTime() < Time.deltaTime * 2f);
		avatarAnimator.SetBool("jumping", jumping);
		avatarAnimator.SetBool("doubleJumping", onFoot && state == ActionCode.DOUBLE_JUMPING);
		avatarAnimator.SetBool("sprinting", onFoot && (state == ActionCode.SPRINTING || state == ActionCode.WAITING_VERSUS_START));
		avatarAnimator.SetBool("stomping", onFoot && (state == ActionCode.STOMPING || state == ActionCode.FAKE_STOMPING));
		avatarAnimator.SetBool("onfloor", onFloor || state == ActionCode.WAITING_VERSUS_START);

		float maxSpeed = state == ActionCode.SPRINTING ? avatar.attributes.MaxSpeedSprinting : avatar.attributes.MaxSpeed;
		// A value of 1 means top speed for the current state (sprinting has its own maximum).
		// Waiting for a versus start reports full speed so the avatar runs in place.
		avatarAnimator.SetFloat("normalizedSpeed", state == ActionCode.WAITING_VERSUS_START ? 1f : avatar.physics.GetSpeed() / maxSpeed);

		// For example, an input of 0.5 gives 22.5 degrees. At 180 degrees a second, a swing from 0
		// to 45 degrees takes 0.25 s.
		float target = Mathf.Clamp(avatar.avatarInput.HorizontalRotation * TRACK_ROTATION_MAX, -TRACK_ROTATION_MAX, TRACK_ROTATION_MAX);
		trackRotation = Mathf.MoveTowards(trackRotation, target, 180f * Time.deltaTime);
		avatarAnimator.SetFloat("trackRotation", trackRotation);

		bool hitWall = state == ActionCode.HIT_WALL;
		avatarAnimator.SetBool("hitwallStart", hitWall && avatar.avatarStateMachine.GetCurrentActionTime() < Time.deltaTime * 2f);
		avatarAnimator.SetBool("hitwall", hitWall);
		avatarAnimator.SetBool("hitsomething", state == ActionCode.SIDE_IMPACT || state == ActionCode.SNOWMOBILE_SIDE_IMPACT);
		avatarAnimator.SetBool("trip", false);
		avatarAnimator.SetBool("recovering", state == ActionCode.RESPAWNING);

		brakingDirectionSmoothed = Mathf.MoveTowards(brakingDirectionSmoothed, avatar.flags.brakingDirection, 5f * Time.deltaTime);
		avatarAnimator.SetFloat("brakingDirection", brakingDirectionSmoothed);
		avatarAnimator.SetBool("braking", onFoot && (state == ActionCode.BRAKING || state == ActionCode.SLALOMING));

		if (state == ActionCode.USING_JETPACK)
		{
			avatarAnimator.SetBool("usingjetpack", true);
			jetpackCooldown = 1f;
		}
		else
		{
			avatarAnimator.SetBool("usingjetpack", false);
			// A value of -1 means no cooldown. It restarts at 1 on every jetpack frame, and
			// landing sets it to -1, which is sent once before updates stop.
			if (jetpackCooldown >= 0f)
			{
				jetpackCooldown = onFloor ? -1f : jetpackCooldown - Time.deltaTime;
				avatarAnimator.SetFloat("jetpackCooldown", jetpackCooldown);
			}
		}
		avatarAnimator.SetBool("onsnowmobile", avatar.ActiveVehicleType == VehicleType.Snowmobile);
		avatarAnimator.SetBool("dead", !avatar.Alive);
	}
}
