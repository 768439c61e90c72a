public class EvnAlways : IEvent
{
	public EvnAlways() : base(EventCode.EVN_ALWAYS)
	{
	}

	public override bool Check()
	{
		// Always true, so the state lasts one step.
		return true;
	}
}
