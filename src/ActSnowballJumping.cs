/// <summary>
/// A jump in the snowball.
/// </summary>
public class ActSnowballJumping : ActJumping
{
	public ActSnowballJumping(Avatar avatar) : base(ActionCode.SNOWBALL_JUMPING, avatar)
	{
	}
}
