public class EvnSafetySpring : IEvent
{
	public EvnSafetySpring() : base(EventCode.EVN_SAFETY_SPRING)
	{
	}

	public override bool Check()
	{
		// A safety spring in stock throws the falling avatar back before the death is counted.
		return inventory.GetSafetySprings() > 0 && sm.GetCurrentActionTime() >= attributes.SafetySpringTime && sm.GetCurrentActionTime() < attributes.DeathTime;
	}
}
