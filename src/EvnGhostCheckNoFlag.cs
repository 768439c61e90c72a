/// <summary>
/// True while the ghost's current recorded sample has none of the flags and the ghost rides the
/// given vehicle (None: on foot).
/// </summary>
public class EvnGhostCheckNoFlag : IEvent
{
	private GhostRecorderAnimationFlags mask;
	private VehicleType vehicleType;

	public EvnGhostCheckNoFlag(GhostRecorderAnimationFlags flags, EventCode code, VehicleType vehicleType) : base(code)
	{
		this.mask = flags;
		this.vehicleType = vehicleType;
	}

	public override bool Check()
	{
		GhostAvatar ghost = (GhostAvatar)avatar;
		return (ghost.ghostRecordingPlayer.currentRecordedPosition.animationFlags & mask) == 0 && avatar.ActiveVehicleType == vehicleType;
	}
}
