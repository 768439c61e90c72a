public class EvnPortalEnterHit : IEvent
{
	public EvnPortalEnterHit() : base(EventCode.EVN_PORTAL_ENTER_HIT)
	{
	}

	public override bool Check()
	{
		// Mirrors the portal entry flag directly.
		return flags.portalEnterHit;
	}
}
