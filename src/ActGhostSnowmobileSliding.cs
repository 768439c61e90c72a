/// <summary>
/// A ghost's state: riding the snowmobile. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSnowmobileSliding : AvatarAction
{
	public ActGhostSnowmobileSliding(Avatar avatar) : base(ActionCode.SNOWMOBILE_SLIDING, avatar)
	{
	}
}
