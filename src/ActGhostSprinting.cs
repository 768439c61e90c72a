/// <summary>
/// A ghost's state: sprinting. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSprinting : AvatarAction
{
	public ActGhostSprinting(Avatar avatar) : base(ActionCode.SPRINTING, avatar)
	{
	}
}
