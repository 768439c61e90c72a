/// <summary>
/// Picked up a jetpack: it is strapped on, and the avatar goes on sliding or falling.
/// </summary>
public class ActEquipJetpack : AvatarAction
{
	public ActEquipJetpack(Avatar avatar) : base(ActionCode.EQUIP_JETPACK, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.vehicleHit = false;
		if (Player != null)
		{
			Player.BuildVehicle(VehicleType.Jetpack);
		}
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
