/// <summary>
/// A jump on the snowmobile.
/// </summary>
public class ActSnowmobileJumping : ActJumping
{
	public ActSnowmobileJumping(Avatar avatar) : base(ActionCode.SNOWMOBILE_JUMPING, avatar)
	{
	}
}
