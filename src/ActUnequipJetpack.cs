/// <summary>
/// Swiped the jetpack off: it is dropped and the avatar slides on.
/// </summary>
public class ActUnequipJetpack : AvatarAction
{
	public ActUnequipJetpack(Avatar avatar) : base(ActionCode.UNEQUIP_JETPACK, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		if (avatar.ActiveVehicleType == VehicleType.Jetpack)
		{
			avatar.DropVehicle();
		}
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
