/// <summary>
/// A racer's controls, taken from what its steering (NpcIA and the NpcState) wrote on the
/// blackboard; a jump request is used once.
/// </summary>
public class NpcAvatarInput : AvatarInput
{
	private NpcBlackboard blackboard;

	public NpcAvatarInput(NpcBlackboard blackboard)
	{
		this.blackboard = blackboard;
	}

	public override void UpdateInput(Avatar avatar)
	{
		SetJump(blackboard.Jump, UnityEngine.Time.time);
		blackboard.Jump = false;
		HorizontalRotation = blackboard.HorizontalRotation;
		Brake = BrakeSlalom = Swipe = false;
	}
}
