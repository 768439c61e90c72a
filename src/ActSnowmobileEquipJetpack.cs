/// <summary>
/// A jetpack picked up on the snowmobile: the snowmobile is kept and the pick-up is used up.
/// </summary>
public class ActSnowmobileEquipJetpack : AvatarAction
{
	public ActSnowmobileEquipJetpack(Avatar avatar) : base(ActionCode.SNOWMOBILE_EQUIP_JETPACK, avatar)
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
