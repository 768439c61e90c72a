/// <summary>
/// What the avatar is told to do this step: the events read it. The base gives no input (a ghost
/// replays its recording); the player reads the controls and a racer its steering.
/// </summary>
public class AvatarInput
{
	public bool Jump;
	public bool JumpDown;
	public float LastJumpPressedTime = -1f;
	public bool Brake;
	public bool BrakeSlalom;
	public bool Swipe;
	/// <summary>
	/// Steering, from -1 (left) to 1 (right).
	/// </summary>
	public float HorizontalRotation;

	public virtual void Reset()
	{
		Jump = JumpDown = false;
		LastJumpPressedTime = -1f;
		Brake = BrakeSlalom = Swipe = false;
		HorizontalRotation = 0f;
	}

	public virtual void UpdateInput(Avatar avatar)
	{
	}

	/// <summary>
	/// Sets the held jump state; a new press stamps its time.
	/// </summary>
	protected void SetJump(bool held, float time)
	{
		JumpDown = held && !Jump;
		if (JumpDown)
		{
			LastJumpPressedTime = time;
		}
		Jump = held;
	}
}
