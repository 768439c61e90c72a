/// <summary>
/// True while the ghost's current recorded sample has the flag and the ghost rides the given
/// vehicle (None: on foot).
/// </summary>
public class EvnGhostCheckFlag : IEvent
{
	private GhostRecorderAnimationFlags flag;
	private VehicleType vehicleType;

	public EvnGhostCheckFlag(GhostRecorderAnimationFlags flag, EventCode code, VehicleType vehicleType) : base(code)
	{
		this.flag = flag;
		this.vehicleType = vehicleType;
	}

	public override bool Check()
	{
		GhostAvatar ghost = (GhostAvatar)avatar;
		return (ghost.ghostRecordingPlayer.currentRecordedPosition.animationFlags & flag) != 0 && avatar.ActiveVehicleType == vehicleType;
	}
}
