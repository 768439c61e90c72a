/// <summary>
/// A second jump on the snowmobile.
/// </summary>
public class ActSnowmobileDoubleJumping : ActJumping
{
	public ActSnowmobileDoubleJumping(Avatar avatar) : base(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, avatar)
	{
	}

	protected override float GetJumpSpeed()
	{
		return attributes.DoubleJumpSpeed;
	}
}
