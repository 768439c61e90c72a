public class EvnAcceleratorHit : IEvent
{
	public EvnAcceleratorHit() : base(EventCode.EVN_ACCELERATOR_HIT)
	{
	}

	public override bool Check()
	{
		// Mirrors the accelerator hit flag directly.
		return flags.acceleratorHit;
	}
}
