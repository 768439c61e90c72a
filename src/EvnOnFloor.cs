public class EvnOnFloor : IEvent
{
	public EvnOnFloor() : base(EventCode.EVN_ON_FLOOR)
	{
	}

	public override bool Check()
	{
		// True while physics reports the floor; EvnNotOnFloor is its negation.
		return physics.IsOnFloor();
	}
}
