/// <summary>
/// A jump off a rail.
/// </summary>
public class ActGrindingJumping : ActJumping
{
	public ActGrindingJumping(Avatar avatar) : base(ActionCode.GRINDING_JUMPING, avatar)
	{
	}
}
