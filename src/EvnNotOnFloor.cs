public class EvnNotOnFloor : IEvent
{
	public EvnNotOnFloor() : base(EventCode.EVN_NOT_ON_FLOOR)
	{
	}

	public override bool Check()
	{
		// True while physics reports no floor; EvnOnFloor checks the opposite.
		return !physics.IsOnFloor();
	}
}
