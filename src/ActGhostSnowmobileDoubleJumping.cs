/// <summary>
/// A ghost's state: in a double jump on the snowmobile. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSnowmobileDoubleJumping : AvatarAction
{
	public ActGhostSnowmobileDoubleJumping(Avatar avatar) : base(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, avatar)
	{
	}
}
