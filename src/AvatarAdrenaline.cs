/// <summary>
/// The score multiplier: stunts and close calls fill a gauge, and each full gauge raises the level
/// by one, up to the player's bonus cap. With nothing gained for a while the level falls back by
/// one; ResetCooldown starts that wait again.
/// </summary>
public class AvatarAdrenaline
{
	public const float GAUGE_PER_LEVEL = 100f;
	public const float COOLDOWN_TIME = 10f;

	private int level = 1;
	private float gauge;
	private float cooldown = COOLDOWN_TIME;

	public int GetLevel()
	{
		return level;
	}

	public float GetGauge()
	{
		return gauge;
	}

	public void Reset()
	{
		level = 1;
		gauge = 0f;
		cooldown = COOLDOWN_TIME;
	}

	public void ResetCooldown()
	{
		cooldown = COOLDOWN_TIME;
	}

	public void Add(float amount)
	{
		gauge += amount;
		while (gauge >= GAUGE_PER_LEVEL)
		{
			gauge -= GAUGE_PER_LEVEL;
			if (level < GetMaxLevel())
			{
				level++;
				MissionEventFactory.DispatchMissionEvent("reachedadrenalinemultiplier", level);
			}
		}
		ResetCooldown();
	}

	/// <summary>
	/// An accident loses the whole multiplier.
	/// </summary>
	public void Lose()
	{
		level = 1;
		gauge = 0f;
		ResetCooldown();
	}

	public void Update(float dt)
	{
		cooldown -= dt;
		if (cooldown <= 0f)
		{
			if (level > 1)
			{
				level--;
			}
			gauge = 0f;
			ResetCooldown();
		}
	}

	private int GetMaxLevel()
	{
		GameData data = GameDataBase<GameData>.Instance;
		return data != null ? data.BonusCap : GameData.MIN_BONUS_CAP;
	}
}
