/*
 * Fires when the side impact speed's magnitude exceeds 0.5 and no invulnerability time remains.
 */
using System;

public class EvnSideImpact : IEvent
{
	public EvnSideImpact() : base(EventCode.EVN_SIDE_IMPACT)
	{
	}

	public override bool Check()
	{
		return Math.Abs(flags.sideImpactSpeed) > 0.5f && flags.sideImpactInvulnerabilityTime <= 0f;
	}
}
