/// <summary>
/// A second jump in the air, at the double jump speed.
/// </summary>
public class ActDoubleJumping : ActJumping
{
	public ActDoubleJumping(Avatar avatar) : base(ActionCode.DOUBLE_JUMPING, avatar)
	{
	}

	protected override float GetJumpSpeed()
	{
		return attributes.DoubleJumpSpeed;
	}
}
