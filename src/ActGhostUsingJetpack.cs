/// <summary>
/// A ghost's state: flying the jetpack. The recording moves the ghost (GhostRecordingPlayer) and its
/// flags choose the state (GhostStateMachine); the state only names what the ghost is doing.
/// </summary>
public class ActGhostUsingJetpack : AvatarAction
{
	public ActGhostUsingJetpack(Avatar avatar) : base(ActionCode.USING_JETPACK, avatar)
	{
	}
}
