/// <summary>
/// Fires whenever the avatar flags report that a warp was hit.
/// </summary>
public class EvnWarpHit : IEvent
{
	public EvnWarpHit() : base(EventCode.EVN_WARP_HIT)
	{
	}

	public override bool Check()
	{
		return flags.warpHit;
	}
}
