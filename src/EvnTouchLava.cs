/// <summary>
/// Fires whenever the avatar flags report contact with lava.
/// </summary>
public class EvnTouchLava : IEvent
{
	public EvnTouchLava() : base(EventCode.EVN_TOUCH_LAVA)
	{
	}

	public override bool Check()
	{
		return flags.touchedByLava;
	}
}
