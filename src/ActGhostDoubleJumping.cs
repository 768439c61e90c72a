/// <summary>
/// A ghost's state: in a double jump. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostDoubleJumping : AvatarAction
{
	public ActGhostDoubleJumping(Avatar avatar) : base(ActionCode.DOUBLE_JUMPING, avatar)
	{
	}
}
