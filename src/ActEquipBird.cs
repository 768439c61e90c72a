/// <summary>
/// Caught a bird: it is mounted, and the avatar takes off on the next step.
/// </summary>
public class ActEquipBird : AvatarAction
{
	public ActEquipBird(Avatar avatar) : base(ActionCode.EQUIP_BIRD, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.vehicleHit = false;
		if (Player != null)
		{
			Player.BuildVehicle(VehicleType.Bird);
		}
	}
}
