/// <summary>
/// A ghost's state: in a jump on the snowmobile. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSnowmobileJumping : AvatarAction
{
	public ActGhostSnowmobileJumping(Avatar avatar) : base(ActionCode.SNOWMOBILE_JUMPING, avatar)
	{
	}
}
