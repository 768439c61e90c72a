/// <summary>
/// A jetpack picked up inside the snowball: the snowball is kept and the pick-up is used up.
/// </summary>
public class ActSnowballEquipJetpack : AvatarAction
{
	public ActSnowballEquipJetpack(Avatar avatar) : base(ActionCode.SNOWBALL_EQUIP_JETPACK, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.vehicleHit = false;
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
