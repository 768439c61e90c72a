/// <summary>
/// Fires whenever brake input is held, with no speed or vehicle checks.
/// </summary>
public class EvnSnowmobileBrake : IEvent
{
	public EvnSnowmobileBrake() : base(EventCode.EVN_SNOWMOBILE_BRAKE)
	{
	}

	public override bool Check()
	{
		return avatar.avatarInput.Brake;
	}
}
