/// <summary>
/// Dissolved in acid: a death like the others.
/// </summary>
public class ActPlayerDeadByAcid : ActPlayerDead
{
	public ActPlayerDeadByAcid(Avatar avatar) : base(ActionCode.DEAD_BY_ACID, avatar)
	{
	}

	protected override AvatarDeathType GetDeathType()
	{
		flags.touchedByAcid = false;
		return AvatarDeathType.Acid;
	}
}
