/// <summary>
/// Reports the death event as true while the dead flag is set.
/// </summary>
public class EvnDead : IEvent
{
	public EvnDead() : base(EventCode.EVN_DEAD)
	{
	}

	public override bool Check()
	{
		// Set by Avatar.Kill.
		return flags.dead;
	}
}
