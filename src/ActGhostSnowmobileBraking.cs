/// <summary>
/// A ghost's state: braking on the snowmobile. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostSnowmobileBraking : AvatarAction
{
	public ActGhostSnowmobileBraking(Avatar avatar) : base(ActionCode.SNOWMOBILE_BRAKING, avatar)
	{
	}
}
