/// <summary>
/// The mob's goal is reached: the avatar brakes to a stop and, after the finish time, the run ends
/// (GameLogic.EndGame shows the mob's result).
/// </summary>
public class ActMobFinished : AvatarAction
{
	private const float FINISH_TIME = 1.5f;

	private bool ended;

	public ActMobFinished(Avatar avatar) : base(ActionCode.MOB_FINISHED, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		ended = false;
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
