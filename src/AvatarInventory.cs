/// <summary>
/// What the avatar carries into a run: lives, and the consumables it spends from the player's
/// stock (shields, snowballs, safety springs). Racers and ghosts carry one life and no stock.
/// </summary>
public class AvatarInventory
{
	protected Avatar avatar;
	protected int currentLives;

	public AvatarInventory(Avatar avatar)
	{
		this.avatar = avatar;
	}

	public virtual void Reset()
	{
		currentLives = GetMaxLives();
	}

	public virtual int GetLives()
	{
		return currentLives;
	}

	public virtual void SetLives(int value)
	{
		currentLives = value;
	}

	public int GetMaxLives()
	{
		return avatar.attributes.MaxLives;
	}

	public void AddLife()
	{
		SetLives(GetLives() + 1);
	}

	/// <summary>
	/// Takes one life; returns true while some are left.
	/// </summary>
	public bool LoseLife()
	{
		if (GetLives() > 0)
		{
			SetLives(GetLives() - 1);
		}
		return GetLives() > 0;
	}

	/// <summary>
	/// Hard cash asked to resurrect: 2 the first time, doubled for each resurrect used, at most
	/// 4096 (as the resurrect screen shows it).
	/// </summary>
	public int GetResurrectCost()
	{
		int cost = 1;
		for (int i = 0; i < avatar.flags.numberOfUsedResurrects + 1; i++)
		{
			cost = cost * 2;
		}
		if (cost > 4096)
		{
			cost = 4096;
		}
		return cost;
	}

	public virtual int GetShields()
	{
		return 0;
	}

	public virtual void ConsumeShield()
	{
	}

	public virtual int GetSnowBalls()
	{
		return 0;
	}

	public virtual void ConsumeSnowBall()
	{
	}

	public virtual int GetSafetySprings()
	{
		return 0;
	}

	public virtual void ConsumeSafetySpring()
	{
	}
}
