/// <summary>
/// Fires whenever the avatar flags report that a rail was hit.
/// </summary>
public class EvnTouchRail : IEvent
{
	public EvnTouchRail() : base(EventCode.EVN_TOUCH_RAIL)
	{
	}

	public override bool Check()
	{
		return flags.railHit;
	}
}
