/// <summary>
/// Base for avatar event checks: each subclass passes its EventCode and, in Check, reads the
/// avatar, flags, attributes, physics and inventory cached by SetStateMachineRef, which must run
/// first.
/// </summary>
public abstract class IEvent
{
	protected EventCode code;
	protected AvatarStateMachine sm;
	protected Avatar avatar;
	protected AvatarFlags flags;
	protected AvatarAttributes attributes;
	protected AvatarPhysics physics;
	protected AvatarInventory inventory;

	public IEvent(EventCode code)
	{
		this.code = code;
	}

	public void SetStateMachineRef(AvatarStateMachine sm)
	{
		this.sm = sm;

		avatar = sm.avatar;
		flags = avatar.flags;
		attributes = avatar.attributes;
		physics = avatar.physics;
		inventory = avatar.inventory;
	}

	public abstract bool Check();

	public EventCode GetCode()
	{
		return code;
	}
}
