/// <summary>
/// Fell into the abyss: the body keeps falling. A safety spring in stock can still throw it back
/// before the death is counted.
/// </summary>
public class ActPlayerDeadByFall : ActPlayerDead
{
	public ActPlayerDeadByFall(Avatar avatar) : base(ActionCode.DEAD_BY_FALL, avatar)
	{
	}

	protected override AvatarDeathType GetDeathType()
	{
		return AvatarDeathType.FallIntoAbyss;
	}

	protected override void OnDeathStart()
	{
	}
}
