using UnityEngine;

/// <summary>
/// A rider on the track: the player, a racer or a ghost. It owns the parts the state machine and
/// its events read (flags, attributes, physics, inventory, input) and runs the state machine on
/// every fixed step. Its owner calls Initialize once and Reset at the start of each run.
/// </summary>
public class Avatar : MonoBehaviour
{
	public const int TRACK_LAYER = 11;
	public const int WALL_LAYER = 13;

	/// <summary>
	/// The visible model; it is hidden while a ghost has no chunk to stand on.
	/// </summary>
	public GameObject avatarGameObject;
	public Transform avatarSkeletonRootTransform;
	/// <summary>
	/// The snowboard's model, hidden while riding a vehicle that replaces it.
	/// </summary>
	public GameObject snowboard;
	public Transform shadow;

	[HideInInspector]
	public Transform trans;
	[HideInInspector]
	public AvatarStateMachine avatarStateMachine;
	[HideInInspector]
	public AvatarPhysics physics;
	[HideInInspector]
	public AvatarFlags flags;
	[HideInInspector]
	public AvatarAttributes attributes;
	[HideInInspector]
	public AvatarInventory inventory;
	[HideInInspector]
	public AvatarInput avatarInput;
	[HideInInspector]
	public AvatarAnimation avatarAnimation;
	[HideInInspector]
	public CharacterCustomization characterCustomization;

	private Vehicle activeVehicle;
	private bool initialized;

	/// <summary>
	/// The parts are made (Initialize ran); a second Initialize would make new parts the state machine's events don't see.
	/// </summary>
	public bool Initialized
	{
		get { return initialized; }
	}

	public virtual bool IsPlayer
	{
		get { return false; }
	}

	public bool Alive
	{
		get { return flags != null && !flags.dead; }
	}

	public bool CanStomp
	{
		get { return attributes.CanStomp; }
	}

	public Vehicle ActiveVehicle
	{
		get { return activeVehicle; }
	}

	public VehicleType ActiveVehicleType
	{
		get { return activeVehicle != null ? activeVehicle.vehicleType : VehicleType.None; }
	}

	/// <summary>
	/// Creates the parts; the state machine comes last, because its events cache the others.
	/// </summary>
	public virtual void Initialize()
	{
		trans = transform;
		if (avatarGameObject == null)
		{
			avatarGameObject = new GameObject("Model");
			avatarGameObject.transform.parent = trans;
			avatarGameObject.transform.localPosition = Vector3.zero;
		}
		if (avatarSkeletonRootTransform == null)
		{
			avatarSkeletonRootTransform = avatarGameObject.transform;
		}
		flags = GetComponent<AvatarFlags>();
		if (flags == null)
		{
			flags = gameObject.AddComponent<AvatarFlags>();
		}
		attributes = GetComponent<AvatarAttributes>();
		if (attributes == null)
		{
			attributes = gameObject.AddComponent<AvatarAttributes>();
		}
		physics = new AvatarPhysics(this);
		inventory = CreateInventory();
		avatarInput = CreateInput();
		avatarAnimation = GetComponent<AvatarAnimation>();
		if (avatarAnimation != null)
		{
			avatarAnimation.Initialize(this);
		}
		if (avatarStateMachine == null)
		{
			avatarStateMachine = CreateStateMachine();
		}
		if (avatarStateMachine != null)
		{
			avatarStateMachine.avatar = this;
			avatarStateMachine.Initialize();
		}
		initialized = true;
	}

	protected virtual AvatarInventory CreateInventory()
	{
		return new AvatarInventory(this);
	}

	protected virtual AvatarInput CreateInput()
	{
		return new AvatarInput();
	}

	protected virtual AvatarStateMachine CreateStateMachine()
	{
		return null;
	}

	/// <summary>
	/// Starts the avatar over: flags, physics and inventory, without a vehicle, in its first
	/// state.
	/// </summary>
	public void Reset(bool newGame, bool removeVehicle)
	{
		if (!initialized)
		{
			Initialize();
		}
		if (removeVehicle && activeVehicle != null)
		{
			Vehicle vehicle = activeVehicle;
			RemoveVehicle();
			if (vehicle)
			{
				Destroy(vehicle.gameObject);
			}
		}
		ShowSnowboard();
		if (avatarGameObject)
		{
			avatarGameObject.SetActive(true);
		}
		flags.Reset();
		physics.Reset();
		inventory.Reset();
		avatarInput.Reset();
		if (avatarStateMachine != null)
		{
			ActionCode first = GetFirstState();
			if (avatarStateMachine.HasAction(first))
			{
				avatarStateMachine.SwitchTo(first);
			}
		}
		OnReset(newGame);
	}

	/// <summary>
	/// A versus race starts held at the line until the countdown ends.
	/// </summary>
	protected virtual ActionCode GetFirstState()
	{
		return GameModeManager.IsAnyVersusMode() ? ActionCode.WAITING_VERSUS_START : ActionCode.SLIDING;
	}

	protected virtual void OnReset(bool newGame)
	{
	}

	/// <summary>
	/// The race's countdown is over: a rider held at the line sets off.
	/// </summary>
	public void StartRace()
	{
		if (avatarStateMachine != null && avatarStateMachine.GetCurrentState() == ActionCode.WAITING_VERSUS_START && avatarStateMachine.HasAction(ActionCode.SLIDING))
		{
			avatarStateMachine.SwitchTo(ActionCode.SLIDING);
		}
	}

	/// <summary>
	/// Called after the avatar was moved onto the track from outside.
	/// </summary>
	public void PositionWasResetted()
	{
		if (!initialized)
		{
			Initialize();
		}
		physics.PositionWasResetted();
		UpdateShadow();
	}

	public void FixedUpdate()
	{
		if (!initialized || PauseManager.Pause)
		{
			return;
		}
		float dt = Time.deltaTime;
		avatarInput.UpdateInput(this);
		flags.UpdateTimers(dt);
		if (avatarStateMachine != null)
		{
			avatarStateMachine.Update(dt);
		}
		OnFixedUpdate();
		UpdateShadow();
	}

	protected virtual void OnFixedUpdate()
	{
	}

	public void Update()
	{
		if (!initialized || PauseManager.Pause)
		{
			return;
		}
		if (avatarAnimation != null)
		{
			avatarAnimation.UpdateAnimation();
		}
	}

	/// <summary>
	/// Ends the avatar's life; the state machine's death events take it from here. The cause is an
	/// AvatarDeathType.
	/// </summary>
	public void Kill(int cause)
	{
		if (!Alive)
		{
			return;
		}
		flags.dead = true;
		flags.deathType = (AvatarDeathType)cause;
	}

	public void OnCollisionEnter(Collision collision)
	{
		OnHit(collision.collider);
	}

	/// <summary>
	/// A solid thing met on the way, as the engine reports it: a rail is ridden, a wall hit bounces
	/// the avatar back (as the track's side walls do, AvatarPhysics.ResolveSideWalls), anything else
	/// in the way kills it unless a shield is ready, which is spent instead. The track itself and
	/// other riders are not obstacles.
	/// </summary>
	protected virtual void OnHit(Collider other)
	{
		if (!Alive || other == null || other.isTrigger || other.gameObject.layer == TRACK_LAYER)
		{
			return;
		}
		for (Transform t = other.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<Avatar>() != null)
			{
				return;
			}
		}
		Rail rail = other.GetComponent<Rail>();
		if (rail != null)
		{
			flags.railHit = true;
			flags.rail = rail;
			rail.OnCollisionEnterWithAvatar(trans.position);
			return;
		}
		if (other.gameObject.layer == WALL_LAYER)
		{
			flags.hitWall = true;
			return;
		}
		if (flags.usedShieldsSinceLastDead == 0)
		{
			flags.usedShieldsSinceLastDead++;
			flags.hitWall = true;
			return;
		}
		Kill((int)AvatarDeathType.Obstacle);
	}

	/// <summary>
	/// Puts a vehicle under the avatar; a vehicle already there is unequipped first.
	/// </summary>
	public void AddVehicle(Vehicle vehicle)
	{
		DropVehicle();
		activeVehicle = vehicle;
		if (vehicle != null)
		{
			vehicle.transform.parent = trans;
			vehicle.transform.localPosition = Vector3.zero;
			vehicle.transform.localRotation = Quaternion.identity;
			vehicle.AddedToAvatar(this);
		}
	}

	/// <summary>
	/// Forgets the current vehicle without destroying it, and tells the vehicle; the vehicle calls
	/// this when it leaves.
	/// </summary>
	public void RemoveVehicle()
	{
		Vehicle vehicle = activeVehicle;
		activeVehicle = null;
		if (vehicle != null && vehicle.avatar == this)
		{
			vehicle.RemovedFromAvatar();
		}
	}

	/// <summary>
	/// Ends the current vehicle (it falls off, explodes or is put away, as the vehicle does it) and
	/// forgets it.
	/// </summary>
	public void DropVehicle()
	{
		Vehicle vehicle = activeVehicle;
		if (vehicle == null)
		{
			return;
		}
		vehicle.Unequip();
		if (activeVehicle == vehicle)
		{
			activeVehicle = null;
		}
	}

	public void HideSnowboard()
	{
		if (snowboard)
		{
			snowboard.SetActive(false);
		}
	}

	public void ShowSnowboard()
	{
		if (snowboard)
		{
			snowboard.SetActive(true);
		}
	}

	/// <summary>
	/// Keeps the blob shadow on the track under the avatar.
	/// </summary>
	public void UpdateShadow()
	{
		if (shadow == null || physics == null)
		{
			return;
		}
		TrackChunkHitInfo hit = physics.lastChunkBelowHitInfo;
		if (hit.chunk != null)
		{
			shadow.position = hit.hitPoint + hit.hitNormal * 0.05f;
			shadow.rotation = Quaternion.LookRotation(hit.hitForward, hit.hitNormal);
		}
	}
}
