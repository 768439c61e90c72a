public class EvnJumpToStomp : IEvent
{
	public EvnJumpToStomp() : base(EventCode.EVN_JUMP_TO_STOMP)
	{
	}

	public override bool Check()
	{
		// Brake in the air when the real stomp is not allowed.
		return avatar.avatarInput.Brake;
	}
}
