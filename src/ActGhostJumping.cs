/// <summary>
/// A ghost's state: in a jump. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostJumping : AvatarAction
{
	public ActGhostJumping(Avatar avatar) : base(ActionCode.JUMPING, avatar)
	{
	}
}
