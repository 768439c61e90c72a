using UnityEngine;

/// <summary>
/// The challenge (mob) of the current run: the one a TestMobsBehaviour holds, else the one
/// LevelStartPreferences selected. SessionStarted
/// starts each run with the mob neither won nor finished.
/// </summary>
public class MobMissionManager : MonoBehaviorSingleton<MobMissionManager>
{
	private bool currentMobWon;
	private bool currentMobFinished;

	public BeldeToData CurrentMob
	{
		get
		{
			TestMobsBehaviour testMobs = (TestMobsBehaviour)FindObjectOfType(typeof(TestMobsBehaviour));
			if (testMobs != null && testMobs.testMobData != null)
			{
				return testMobs.testMobData;
			}
			return LevelStartPreferences.MobData;
		}
	}

	public bool IsMobActive
	{
		get { return CurrentMob != null; }
	}

	public bool CurrentMobWon
	{
		get { return currentMobWon; }
	}

	public bool CurrentMobFinished
	{
		get { return currentMobFinished; }
	}

	public void SessionStarted()
	{
		currentMobWon = false;
		currentMobFinished = false;
	}
}
