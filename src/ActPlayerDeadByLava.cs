/// <summary>
/// Burnt in lava: a death like the others.
/// </summary>
public class ActPlayerDeadByLava : ActPlayerDead
{
	public ActPlayerDeadByLava(Avatar avatar) : base(ActionCode.DEAD_BY_LAVA, avatar)
	{
	}

	protected override AvatarDeathType GetDeathType()
	{
		flags.touchedByLava = false;
		return AvatarDeathType.Lava;
	}
}
