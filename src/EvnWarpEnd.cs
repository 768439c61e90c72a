/// <summary>
/// Fires whenever the avatar flags report that a warp was exited.
/// </summary>
public class EvnWarpEnd : IEvent
{
	public EvnWarpEnd() : base(EventCode.EVN_WARP_END)
	{
	}

	public override bool Check()
	{
		return flags.exitWarp;
	}
}
