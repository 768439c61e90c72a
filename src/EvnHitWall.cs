public class EvnHitWall : IEvent
{
	public EvnHitWall() : base(EventCode.EVN_HIT_WALL)
	{
	}

	public override bool Check()
	{
		// Mirrors the wall hit flag directly.
		return flags.hitWall;
	}
}
