/*
 * Drives the snow particles under a snowboard from the avatar's state. Each fixed step compares
 * the current state with the previous step's flags and only switches emission on the step where a
 * state changes. The slalom trail turns toward the braking side. The two board trails follow the
 * board only while it is grounded. A snow splash plays on the step a jump ends. Initialize must
 * run first, because FixedUpdate does nothing until it has cached the parent snowboard transform.
 */
using UnityEngine;

public class AvatarSnowParticles : MonoBehaviour
{
	public Avatar avatar;
	public GameObject trailParticlesLeft;
	public GameObject trailParticlesRight;
	public GameObject slalomParticles;
	private Transform slalomTransform;
	private Transform snowboardTransform;

	private bool prevOnFloor;
	private bool prevSlalomOrBrake;
	
	private static Quaternion slalomLeft = Quaternion.Euler(0, 270, -90);
	private static Quaternion slalomRight = Quaternion.Euler(180, 270, -90);
	
	private bool prevJumping;
	
	public void Initialize()
	{
		// This is cached before anything changes the parent, because FixedUpdate later detaches
		// this object and reattaches it to the cached transform.
		snowboardTransform = transform.parent;
		slalomTransform = slalomParticles.transform;

		slalomParticles.particleSystem.enableEmission = false;
		trailParticlesRight.particleSystem.enableEmission = false;
		trailParticlesLeft.particleSystem.enableEmission = false;

		avatar = GetRootAvatar();
	}

	/// <summary>
	/// Walks up from this object itself through every ancestor and returns the first Avatar found,
	/// or null if none has one.
	/// </summary>
	private Avatar GetRootAvatar()
	{
		Transform t = transform;
		
		while(t != null)
		{
			Avatar avatar = t.GetComponent<Avatar>();
			if(avatar)
			{
				return avatar;
			}
			t = t.parent;
		}
		return null;
	}

	void FixedUpdate ()
	{
		if(!snowboardTransform)
			return;
		
		if(!avatar)
			return;

		ActionCode currentState = avatar.avatarStateMachine.GetCurrentState();
		
		bool slalomingOrBreaking = (currentState == ActionCode.SLALOMING || currentState == ActionCode.BRAKING);
		bool runningOrSlallomingOrBreaking = (currentState == ActionCode.DEFAULT || slalomingOrBreaking || currentState == ActionCode.SPRINTING);
		
		// Only the running, sprinting, slalom and brake states count as grounded, so jumping
		// states always count as airborne even while the physics reports floor contact.
		bool onFloor = avatar.physics.IsOnFloor() && runningOrSlallomingOrBreaking;
		
		// SLALOM
		if(slalomingOrBreaking)
		{
			if(!prevSlalomOrBrake)
			{
				prevSlalomOrBrake = true;
				// Values between -0.9 and 0.9 match neither branch, so both trails and the current
				// slalom rotation stay as they are.
				float side = avatar.physics.flags.brakingDirection;

				if(side > 0.9)
				{
					trailParticlesRight.particleSystem.enableEmission = false;
					slalomTransform.localRotation = slalomLeft;
				}
				
				else if(side < -0.9)
				{
					trailParticlesLeft.particleSystem.enableEmission = false;
					slalomTransform.localRotation = slalomRight;
				}
				
				slalomParticles.particleSystem.enableEmission = true;

			}
		}
		else if(prevSlalomOrBrake)
		{
			// Leaving slalom or brake turns both trails back on, whatever the floor state.
			prevSlalomOrBrake = false;
			slalomParticles.particleSystem.enableEmission = false;
			
			trailParticlesRight.particleSystem.enableEmission = true;
			trailParticlesLeft.particleSystem.enableEmission = true;
		}

		// NORMAL TRAIL
		if(onFloor)
		{
			if(!prevOnFloor)
			{
				prevOnFloor = true;
				
				trailParticlesLeft.particleSystem.enableEmission = true;
				trailParticlesRight.particleSystem.enableEmission = true;
				
				// Only follows if grounded
				transform.parent = snowboardTransform;
				// Resetting the local pose snaps the emitter back onto the board after it has been
				// left behind in the world while airborne.
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;

			}
		}
		else
		{
			
			if(prevOnFloor)
			{

				trailParticlesLeft.particleSystem.enableEmission = false;
				trailParticlesRight.particleSystem.enableEmission = false;
				
				// With no parent, the emitter stays in the world while the board is airborne, so
				// particles already emitted are not carried along with it.
				transform.parent = null;
			}
			prevOnFloor = false;
		}

		// JUMP PARTICLES
		bool jumping = currentState == ActionCode.JUMPING || currentState == ActionCode.DOUBLE_JUMPING;
		bool hittingWall = currentState == ActionCode.HIT_WALL;
		
		// This fires only on the step a jump state ends, and not when that step enters HIT_WALL.
		if(!jumping && prevJumping && !hittingWall)
		{
			// The splash is pushed forward in proportion to impact speed, for example a speed of
			// 50 gives 50 / 100 * 3 = 1.5 units ahead of a point 4 units below the board.
			float offset =  avatar.physics.flags.floorImpactSpeed / 100f * 3f;
			MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlaySnowSplash(snowboardTransform.position + snowboardTransform.up * -4f + snowboardTransform.forward * offset, avatar.physics.lastChunkBelowHitInfo.hitNormal, (avatar is PlayerAvatar));
		}
		
		prevJumping = jumping;
		
	}
}
