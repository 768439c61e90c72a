public class EvnAcceleratorEnd : IEvent
{
	public EvnAcceleratorEnd() : base(EventCode.EVN_ACCELERATOR_END)
	{
	}

	public override bool Check()
	{
		// The boost lasts the duration the accelerator gave.
		return sm.GetCurrentActionTime() >= flags.acceleratorDuration;
	}
}
