/*
 * Fires on brake when the avatar can stomp, unless a fueled vehicle forbids stomping.
 */
using UnityEngine;

public class EvnStomp : IEvent
{
	public EvnStomp() : base(EventCode.EVN_STOMP)
	{
	}

	public override bool Check()
	{
		return avatar.avatarInput.Brake && avatar.CanStomp && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowStomping || !avatar.ActiveVehicle.HasFuel);
	}
}
