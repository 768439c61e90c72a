/// <summary>
/// The snowmobile hit the side wall: thrown back like the rider alone, and the snowmobile takes
/// the damage.
/// </summary>
public class ActSnowmobileSideImpact : ActSideImpact
{
	public ActSnowmobileSideImpact(Avatar avatar) : base(ActionCode.SNOWMOBILE_SIDE_IMPACT, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		base.OnEnter(from);
		VehicleSnowmobile snowmobile = avatar.ActiveVehicle as VehicleSnowmobile;
		if (snowmobile != null)
		{
			snowmobile.VehicleSideImpact();
		}
	}
}
