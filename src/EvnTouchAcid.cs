/// <summary>
/// Fires whenever the avatar flags report contact with acid.
/// </summary>
public class EvnTouchAcid : IEvent
{
	public EvnTouchAcid() : base(EventCode.EVN_TOUCH_ACID)
	{
	}

	public override bool Check()
	{
		return flags.touchedByAcid;
	}
}
