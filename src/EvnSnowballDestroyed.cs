/*
 * Fires once the avatar is off the snowball, or the snowball has no fuel or damage resistance
 * left.
 */
using UnityEngine;

public class EvnSnowballDestroyed : IEvent
{
	public EvnSnowballDestroyed() : base(EventCode.EVN_SNOWBALL_DESTROYED)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType != VehicleType.Snowball || !avatar.ActiveVehicle.HasFuel || !(avatar.ActiveVehicle.damageResistance > 0);
	}
}
