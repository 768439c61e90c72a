using UnityEngine;

/// <summary>
/// Held at the start line of a versus race until the countdown is over (VersusManager starts the
/// race clock then), and every rider sets off once it runs.
/// </summary>
public class ActWaitingVersusStart : AvatarAction
{
	public ActWaitingVersusStart(Avatar avatar) : base(ActionCode.WAITING_VERSUS_START, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.velocity = Vector3.zero;
	}

	public override void OnUpdate(float dt)
	{
		if (!GameLogic.RaceTimePaused)
		{
			sm.SwitchTo(ActionCode.SLIDING);
		}
	}
}
