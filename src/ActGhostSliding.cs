/// <summary>
/// A ghost's state: riding down the track on foot. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSliding : AvatarAction
{
	public ActGhostSliding(Avatar avatar) : base(ActionCode.SLIDING, avatar)
	{
	}
}
