/// <summary>
/// Crossed the versus finish line: the race time is kept, the clock stops, the avatar brakes to a
/// stop and, after the finish time, the run ends (GameLogic.EndGame shows the race's result).
/// </summary>
public class ActVersusFinished : AvatarAction
{
	private const float FINISH_TIME = 1.5f;

	private bool ended;

	public ActVersusFinished(Avatar avatar) : base(ActionCode.VERSUS_FINISHED, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		ended = false;
		flags.versusEndHit = true;
		flags.versusEndHitRaceTimeMs = (long)(GameLogic.RaceTime * 1000f);
		GameLogic.PauseRaceTime();
	}

	public override void OnUpdate(float dt)
	{
		physics.Move(dt, 0f, attributes.BrakeDeceleration, 0f, attributes.SideAcceleration);
		if (!ended && ActionTime >= FINISH_TIME)
		{
			ended = true;
			MonoBehaviorSingleton<GameLogic>.Instance.EndGame();
		}
	}
}
