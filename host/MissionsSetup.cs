/*
 * Builds a scene's mission, level-up reward and incentive components by adding them to a given
 * root and filling their fields in code. AddAll runs the three parts in order, and each can also
 * be called alone. Missions become child objects under one "Missions" object, each made by the
 * generic Mission helper and then given its kind-specific fields. The MissionsManager on that
 * object gets the count, multipliers and difficulty weights.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The missions' objects that the MainMenu and InGame scene builders place: the missions under
	/// MissionsManager (their inspector fields), the level-up and its bonus rewards, and the incentive
	/// pacing. Called while a scene is built, so the fields are set before Awake.
	/// </summary>
	public static class MissionsSetup
	{
		public static void AddAll(GameObject root)
		{
			AddProgression(root);
			AddMissions(root);
			AddIncentives(root);
		}

		public static void AddProgression(GameObject root)
		{
			root.AddComponent<LevelUpManager>().xpPerLevel = 3;
			RewardsManager rewards = root.AddComponent<RewardsManager>();
			// One bonus reward per listed level (1, 2, 3, 4, 5, 8); levels 6 and 7 get none. The
			// shield reward's item id 200 is the same id the buy-shield mission uses as its shop
			// item.
			rewards.bonusRewards = new RewardsManager.Reward[]
			{
				Reward(1, RewardsManager.RewardType.Skullies, 0, 500, DifficultyType.Easy),
				Reward(2, RewardsManager.RewardType.UnlockDiffLevel, 0, 0, DifficultyType.Normal),
				Reward(3, RewardsManager.RewardType.Bucks, 0, 5, DifficultyType.Easy),
				Reward(4, RewardsManager.RewardType.Shield, 200, 2, DifficultyType.Easy),
				Reward(5, RewardsManager.RewardType.UnlockDiffLevel, 0, 0, DifficultyType.Hard),
				Reward(8, RewardsManager.RewardType.UnlockDiffLevel, 0, 0, DifficultyType.Nightmare),
			};
		}

		public static MissionsManager AddMissions(GameObject root)
		{
			GameObject missions = new GameObject("Missions");
			missions.transform.parent = root.transform;
			// Arguments run id, identifier, type, icon, reward, singleEvent, then four target
			// amounts, one per difficulty from Easy to Nightmare. Jump's 10, 20, 30, 40 give
			// progress steps of 2, 4, 6, 8.
			InGame(missions, 1, "jump", MissionType.ActionJump, MissionIconType.Jump, 100, false, 10, 20, 30, 40);
			InGame(missions, 2, "distance", MissionType.ReachDistance, MissionIconType.Distance, 150, true, 1000, 2000, 3000, 5000);
			InGame(missions, 3, "skullies", MissionType.CollectSkullies, MissionIconType.Skullies, 100, false, 100, 250, 500, 1000);
			InGame(missions, 4, "npckills", MissionType.KillNpcs, MissionIconType.Penguin, 200, false, 3, 5, 8, 12);
			InGame(missions, 5, "useshield", MissionType.UseShield, MissionIconType.Shield, 100, false, 1, 2, 3, 4);
			// Shop missions get four targets of 1. Integer division by 5 gives each a progress
			// step of 0.
			MissionShop buy = Shop(missions, 6, "buyshield", MissionShopType.Buy, MissionIconType.Shop, 100);
			buy.shopItemId = "200";
			Shop(missions, 7, "skip", MissionShopType.Skip, MissionIconType.Skip, 50);

			// The manager is added after the mission objects already sit under "Missions", on that
			// same object.
			MissionsManager manager = missions.AddComponent<MissionsManager>();
			manager.activeMissionsCount = 3;
			manager.multiplierPerIteration = new float[] { 1f, 1.5f, 2f };
			// Each row gives counts for Easy, Normal, Hard and Nightmare. For example, the third
			// row is 2, 2, 1 and 0.
			manager.difficultyByUserLevel = new MissionDifficultyByUserLevel[]
			{
				Weights(1, 0, 0, 0),
				Weights(3, 1, 0, 0),
				Weights(2, 2, 1, 0),
				Weights(1, 2, 2, 1),
			};
			return manager;
		}

		public static IncentivesManager AddIncentives(GameObject root)
		{
			IncentivesManager incentives = root.AddComponent<IncentivesManager>();
			// The minimum of 2 plays stays below the maximum of 7, which also equals
			// PlaysCountForReset.
			incentives.MinPlaysBetweenPopups = 2;
			incentives.MaxPlaysBetweenPopups = 7;
			incentives.MaxPopupsPerSession = 3;
			incentives.PlaysCountForReset = 7;
			incentives.Probability = 50;
			return incentives;
		}

		private static MissionInGame InGame(GameObject parent, int id, string identifier, MissionType type, MissionIconType icon, int reward, bool singleEvent, params int[] amounts)
		{
			MissionInGame m = Mission<MissionInGame>(parent, id, identifier, icon, reward, amounts);
			m.missionType = type;
			m.singleEvent = singleEvent;
			return m;
		}

		private static MissionShop Shop(GameObject parent, int id, string identifier, MissionShopType type, MissionIconType icon, int reward)
		{
			MissionShop m = Mission<MissionShop>(parent, id, identifier, icon, reward, 1, 1, 1, 1);
			m.missionType = type;
			return m;
		}

		/// <summary>
		/// Every mission built here gets a Skullies reward and an empty familyMissions array rather
		/// than null.
		/// </summary>
		private static T Mission<T>(GameObject parent, int id, string identifier, MissionIconType icon, int reward, params int[] amounts) where T : Mission
		{
			GameObject go = new GameObject("Mission_" + identifier);
			go.transform.parent = parent.transform;
			T m = go.AddComponent<T>();
			m.id = id;
			m.identifier = identifier;
			m.iconType = icon;
			m.rewardType = MissionRewardType.Skullies;
			m.rewardAmount = reward;
			m.familyMissions = new Mission[0];
			m.amountPerDifficulty = new MissionAmount[amounts.Length];
			for (int i = 0; i < amounts.Length; i++)
			{
				m.amountPerDifficulty[i] = new MissionAmount();
				m.amountPerDifficulty[i].amount = amounts[i];
				// Integer division truncates, so any target below 5 gives a progress step of 0,
				// and 1000 gives 200.
				m.amountPerDifficulty[i].progressAmount = amounts[i] / 5;
			}
			return m;
		}

		private static RewardsManager.Reward Reward(int level, RewardsManager.RewardType type, int itemId, int count, DifficultyType difficulty)
		{
			RewardsManager.Reward r = new RewardsManager.Reward();
			r.Level = level;
			r.Type = type;
			r.ItemId = itemId;
			r.Count = count;
			r.Difficulty = difficulty;
			return r;
		}

		private static MissionDifficultyByUserLevel Weights(int easy, int normal, int hard, int nightmare)
		{
			MissionDifficultyByUserLevel w = new MissionDifficultyByUserLevel();
			w.amountEasy = easy;
			w.amountNormal = normal;
			w.amountHard = hard;
			w.amountNightmare = nightmare;
			return w;
		}
	}
}
