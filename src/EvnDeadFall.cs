public class EvnDeadFall : IEvent
{
	public EvnDeadFall() : base(EventCode.EVN_DEAD_FALL)
	{
	}

	public override bool Check()
	{
		// Fallen well below the track, or off it.
		return physics.IsFallingIntoAbyss();
	}
}
