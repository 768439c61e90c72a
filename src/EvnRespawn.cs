public class EvnRespawn : IEvent
{
	public EvnRespawn() : base(EventCode.EVN_RESPAWN)
	{
	}

	public override bool Check()
	{
		// A life is left once the death has been counted.
		return inventory.GetLives() > 0 && sm.GetCurrentActionTime() >= attributes.DeathTime + attributes.RespawnTime;
	}
}
