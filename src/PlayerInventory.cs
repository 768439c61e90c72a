/// <summary>
/// The player's inventory: its lives are a public field (GameLogic refills them on resurrect) and
/// its consumables are the items bought in the shop, counted in the saved game data.
/// </summary>
public class PlayerInventory : AvatarInventory
{
	// Shop item ids (Shop.SHIELD_ID, Shop.Snow_Ball_ID, Shop.SAFETY_SPRING_ID).
	private const int SHIELD_ID = 200;
	private const int SNOWBALL_ID = 202;
	private const int SAFETY_SPRING_ID = 203;

	public int lives;

	public PlayerInventory(Avatar avatar) : base(avatar)
	{
	}

	public override int GetLives()
	{
		return lives;
	}

	public override void SetLives(int value)
	{
		lives = value;
	}

	public override void Reset()
	{
		lives = GetMaxLives();
	}

	public override int GetShields()
	{
		return GetCount(SHIELD_ID);
	}

	public override void ConsumeShield()
	{
		Consume(SHIELD_ID);
	}

	public override int GetSnowBalls()
	{
		return GetCount(SNOWBALL_ID);
	}

	public override void ConsumeSnowBall()
	{
		Consume(SNOWBALL_ID);
	}

	public override int GetSafetySprings()
	{
		return GetCount(SAFETY_SPRING_ID);
	}

	public override void ConsumeSafetySpring()
	{
		Consume(SAFETY_SPRING_ID);
	}

	private int GetCount(int id)
	{
		GameData data = GameDataBase<GameData>.Instance;
		return data != null ? data.GetItemCount(id) : 0;
	}

	private void Consume(int id)
	{
		GameData data = GameDataBase<GameData>.Instance;
		if (data != null)
		{
			data.ConsumeItem(id);
		}
	}
}
