using UnityEngine;

/// <summary>
/// The player's avatar: its controls, the player's inventory, the score and adrenaline, the
/// ragdoll the death camera follows, and the vehicles it takes.
/// </summary>
public class PlayerAvatar : Avatar
{
	public PlayerAvatarEffects fxContainer;

	[HideInInspector]
	public Transform avatarDeadTransformToFollow;
	[HideInInspector]
	public AvatarRagdoll ragdoll;
	[HideInInspector]
	public PlayerScore score;
	[HideInInspector]
	public AvatarAdrenaline adrenaline;

	/// <summary>
	/// A vehicle put aside while another one is used (the snowmobile or snowball under a jetpack).
	/// </summary>
	[HideInInspector]
	public Vehicle InactiveVehicle;

	private float scoredDistance;

	public override bool IsPlayer
	{
		get { return true; }
	}

	public override void Initialize()
	{
		base.Initialize();
		score = new PlayerScore(this);
		adrenaline = new AvatarAdrenaline();
		ragdoll = GetComponent<AvatarRagdoll>();
		if (ragdoll)
		{
			ragdoll.Initialize(this);
		}
		avatarDeadTransformToFollow = trans;
		if (fxContainer)
		{
			fxContainer.Initialize();
		}
	}

	protected override AvatarInventory CreateInventory()
	{
		return new PlayerInventory(this);
	}

	protected override AvatarInput CreateInput()
	{
		return new PlayerAvatarInput();
	}

	protected override AvatarStateMachine CreateStateMachine()
	{
		return new PlayerStateMachine();
	}

	protected override void OnReset(bool newGame)
	{
		adrenaline.Reset();
		scoredDistance = 0f;
		InactiveVehicle = null;
		avatarDeadTransformToFollow = trans;
		if (ragdoll)
		{
			ragdoll.DisableRagdoll();
		}
	}

	/// <summary>
	/// The score grows with the distance ridden while alive.
	/// </summary>
	protected override void OnFixedUpdate()
	{
		if (Alive)
		{
			adrenaline.Update(Time.deltaTime);
			score.AddDistance(flags.travelledDistance - scoredDistance);
			MissionEventFactory.DispatchRunProgress(flags, ActiveVehicleType);
		}
		scoredDistance = flags.travelledDistance;
	}

	/// <summary>
	/// The camera follows once a frame, after the avatar has moved.
	/// </summary>
	public void LateUpdate()
	{
		if (CameraFollowPlayer.IsAvailable())
		{
			MonoBehaviorSingleton<CameraFollowPlayer>.Instance.UpdateCameraPosition();
		}
	}

	/// <summary>
	/// Gives the avatar a vehicle as a pick-up does: the state machine moves into the vehicle's
	/// state on its next step, and that state builds it.
	/// </summary>
	public void EquipVehicle(VehicleType vehicleType)
	{
		flags.VehicleHit(vehicleType);
	}

	/// <summary>
	/// Builds a vehicle of the given type in the player's skin and puts it under the avatar, in
	/// place of the one it had.
	/// </summary>
	public void BuildVehicle(VehicleType vehicleType)
	{
		Vehicle vehicle = MonoBehaviorSingleton<VehicleFactory>.Instance.CreateVehicle(vehicleType, characterCustomization);
		if (vehicle != null)
		{
			VehicleType previous = ActiveVehicleType;
			AddVehicle(vehicle);
			GameEventDispatcher.Dispatch(this, new VehicleEquippedEvent(vehicleType, previous));
		}
	}
}
