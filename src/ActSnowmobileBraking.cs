/// <summary>
/// Braking on the snowmobile.
/// </summary>
public class ActSnowmobileBraking : ActBraking
{
	public ActSnowmobileBraking(Avatar avatar) : base(ActionCode.SNOWMOBILE_BRAKING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.vehicleHit = false;
		base.OnEnter(from);
	}
}
