/// <summary>
/// A ghost's state: bounced off a wall. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostHitWall : AvatarAction
{
	public ActGhostHitWall(Avatar avatar) : base(ActionCode.HIT_WALL, avatar)
	{
	}
}
