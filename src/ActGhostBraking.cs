/// <summary>
/// A ghost's state: braking. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostBraking : AvatarAction
{
	public ActGhostBraking(Avatar avatar) : base(ActionCode.BRAKING, avatar)
	{
	}
}
