/// <summary>
/// Fires while brake and slalom brake inputs are both held at or above minimum speed, unless a
/// fueled vehicle forbids braking.
/// </summary>
public class EvnSlalom : IEvent
{
	public EvnSlalom() : base(EventCode.EVN_SLALOM)
	{
	}

	public override bool Check()
	{
		return avatar.avatarInput.Brake && avatar.avatarInput.BrakeSlalom && physics.velocity.magnitude >= attributes.MinSpeed && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowBraking || !avatar.ActiveVehicle.HasFuel);
	}
}
