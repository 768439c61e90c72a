public class EvnGrindingReachsEndOfRail : IEvent
{
	public EvnGrindingReachsEndOfRail() : base(EventCode.EVN_GRINDING_END_OF_RAIL)
	{
	}

	public override bool Check()
	{
		// Set by the grinding action when it runs off the rail.
		return flags.railEnded;
	}
}
