/*
 * Grants a daily soft-cash reward. InitDailyReward seeds a first date, asks CheckDailyReward for
 * the streak day, adds the matching cash, then saves today's date so further calls on the same day
 * give nothing.
 */
using System;
using UnityEngine;

public class DailyRewardMgr
{
	private int moneyEarned=0;
	private int consecutiveDays=0;

	public void InitDailyReward()
	{
		if (PlayerAccount.GameData == null)
			return;

		if (!Social.localUser.authenticated)
			return;

		// Seeding today's date before the check gives the first run a zero-day gap, so no reward
		// is paid.
		if (PlayerAccount.GameData.LastDailyReward == DateTime.MinValue)
		{
			PlayerAccount.GameData.LastDailyReward = System.DateTime.Now.Date;
		}

		consecutiveDays = CheckDailyReward();
		if (consecutiveDays > 0)
		{
			GameData data = PlayerAccount.GameData;
			// For a non-negative stored count the day is 1 to 4, paying 100, 200, 300 or 500.
			switch(consecutiveDays)
			{
				case 1:
					moneyEarned=100;
					break;
				case 2:
					moneyEarned=200;
					break;
				case 3:
					moneyEarned=300;
					break;
				case 4:
					moneyEarned=500;
					break;
			}
			data.PlayerSoftCash += moneyEarned;

			UpdateDailyReward();
			ConfigParams.Instance.ConsecutiveDays = consecutiveDays;
		}
		else
		{
			UpdateDailyReward();
		}
	}

	public void UpdateDailyReward()
	{
		GameData data = PlayerAccount.GameData;
		data.LastDailyReward = System.DateTime.Now.Date;
		data.Save();
	}

	private int CheckDailyReward()
	{
		if (!Social.localUser.authenticated)
			return 0;

		GameData data = PlayerAccount.GameData;
		if (data == null)
			return 0;

		TimeSpan diff = System.DateTime.Now.Date - data.LastDailyReward;

		if (diff.Days >= 1 && data.LastDailyReward != System.DateTime.MinValue)
		{
			if (diff.Days == 1)
			{
				// The streak wraps every four days: a stored count of 3 gives day 4 (500), and a
				// stored count of 4 gives day 1 (100).
				int days = (int)(data.ConsecutiveDays % 4) + 1;
				data.ConsecutiveDays++;
				return days;
			}
			else
			{
				// A gap of two or more days restarts the streak at day 1.
				data.ConsecutiveDays = 1;
				return 1;
			}
		}
		else if (data.LastDailyReward == DateTime.MinValue)
			UpdateDailyReward();
		
		return 0;	
	}

	public int ConsecutiveDays
	{
		get { return consecutiveDays; }
	}

	public int MoneyEarned
	{
		get { return moneyEarned; }
	}
}
