using UnityEngine;

/// <summary>
/// One state of the avatar's state machine: what the avatar does while in it. OnEnter and OnExit
/// run on each switch, OnUpdate on every fixed step while the state is current.
/// </summary>
public abstract class AvatarAction
{
	protected ActionCode code;
	protected Avatar avatar;

	public AvatarAction(ActionCode code, Avatar avatar)
	{
		this.code = code;
		this.avatar = avatar;
	}

	public ActionCode GetCode()
	{
		return code;
	}

	protected AvatarFlags flags { get { return avatar.flags; } }
	protected AvatarPhysics physics { get { return avatar.physics; } }
	protected AvatarAttributes attributes { get { return avatar.attributes; } }
	protected AvatarInput input { get { return avatar.avatarInput; } }
	protected AvatarStateMachine sm { get { return avatar.avatarStateMachine; } }

	/// <summary>
	/// Seconds since this action became current.
	/// </summary>
	protected float ActionTime { get { return avatar.avatarStateMachine.GetCurrentActionTime(); } }

	/// <summary>
	/// Top speed and acceleration on the board, or those the vehicle gives while it has fuel.
	/// </summary>
	protected float GetMaxSpeed()
	{
		Vehicle vehicle = avatar.ActiveVehicle;
		if (vehicle != null && vehicle.HasFuel)
		{
			return vehicle.GetAvatarMaxSpeed();
		}
		return attributes.MaxSpeed * flags.maxSpeedMultiplier;
	}

	protected float GetAcceleration()
	{
		Vehicle vehicle = avatar.ActiveVehicle;
		if (vehicle != null && vehicle.HasFuel)
		{
			return vehicle.GetAvatarAcceleration();
		}
		return attributes.Acceleration * flags.accelerationMultiplier;
	}

	/// <summary>
	/// One step of riding toward the given speed, steered by the input.
	/// </summary>
	protected void Ride(float dt, float maxSpeed, float acceleration)
	{
		physics.Move(dt, maxSpeed, acceleration, input.HorizontalRotation * attributes.SideSpeed, attributes.SideAcceleration);
	}

	/// <summary>
	/// The player's avatar, or null for a racer or a ghost.
	/// </summary>
	protected PlayerAvatar Player
	{
		get { return avatar as PlayerAvatar; }
	}

	public virtual void OnEnter(ActionCode from)
	{
	}

	public virtual void OnUpdate(float dt)
	{
	}

	public virtual void OnExit(ActionCode to)
	{
	}
}
