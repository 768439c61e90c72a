public class EvnHitWallEnd : IEvent
{
	public EvnHitWallEnd() : base(EventCode.EVN_HIT_WALL_END)
	{
	}

	public override bool Check()
	{
		// The bounce off the wall lasts a set time.
		return sm.GetCurrentActionTime() >= attributes.HitWallTime;
	}
}
