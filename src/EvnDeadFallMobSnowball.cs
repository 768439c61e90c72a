public class EvnDeadFallMobSnowball : IEvent
{
	public EvnDeadFallMobSnowball() : base(EventCode.EVN_DEAD_FALL_MOB_SNOWBALL)
	{
	}

	public override bool Check()
	{
		// On the snowball a fall only kills in a mob that asks for the snowball; elsewhere the
		// snowball bounces back on a spring.
		return physics.IsFallingIntoAbyss() && GameModeManager.GetMode() == GameMode.Mob && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle == BeldeToVehicleType.SNOWBALL;
	}
}
