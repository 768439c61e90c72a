using UnityEngine;

/// <summary>
/// Holds the challenge picked in the test selector. It outlives LoadLevel, and while it holds one,
/// MobMissionManager plays that challenge in place of the one selected for the run.
/// </summary>
public class TestMobsBehaviour : MonoBehaviour
{
	public BeldeToData testMobData;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
