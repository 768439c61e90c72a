public class EvnPortalExitHit : IEvent
{
	public EvnPortalExitHit() : base(EventCode.EVN_PORTAL_EXIT_HIT)
	{
	}

	public override bool Check()
	{
		// Mirrors the portal exit flag directly.
		return flags.portalExitHit;
	}
}
