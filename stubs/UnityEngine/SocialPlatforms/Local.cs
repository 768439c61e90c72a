// Stand-in for Unity's UnityEngine.SocialPlatforms.Local: a social platform kept in memory (one local user, friends,
// scores per leaderboard id, achievement progress). Callbacks run at once; the native UIs only log. A platform with
// its own user (the game's GPSPlatform) keeps its scores and achievements here by overriding localUser and Authenticate.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public class Local : ISocialPlatform
	{
		private LocalUser user;
		private readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();
		private readonly List<Achievement> achievements = new List<Achievement>();
		private readonly List<AchievementDescription> descriptions = new List<AchievementDescription>();

		/// <summary>Stand-in only: when true, Authenticate calls back false and the user is signed out.</summary>
		public bool failAuthentication;

		/// <summary>Stand-in only: gives the local user a friend.</summary>
		public void AddFriend(string id, string userName)
		{
			((LocalUser)localUser).friendList.Add(new UserProfile(userName, id, UserState.Offline));
		}

		/// <summary>Stand-in only: adds an entry to the list LoadAchievementDescriptions answers.</summary>
		public void AddAchievementDescription(string id, string title, string achievedDescription)
		{
			descriptions.Add(new AchievementDescription(id, title, achievedDescription));
		}

		public virtual ILocalUser localUser
		{
			get
			{
				if (user == null) user = new LocalUser(this);
				return user;
			}
		}

		public virtual void Authenticate(ILocalUser localUser, Action<bool> callback)
		{
			LocalUser u = (LocalUser)this.localUser;
			u.authenticated = !failAuthentication;
			if (callback != null) callback(u.authenticated);
		}

		/// <summary>Answers the known users (the local user and friends) among userIDs, in that order.</summary>
		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> found = new List<IUserProfile>();
			foreach (string userID in userIDs)
			{
				if (userID == localUser.id) { found.Add(localUser); continue; }
				foreach (IUserProfile friend in localUser.friends)
				{
					if (friend.id == userID) { found.Add(friend); break; }
				}
			}
			if (callback != null) callback(found.ToArray());
		}

		/// <summary>Keeps the highest progress reported for the id.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievement ach = achievements.Find(a => a.id == achievementID);
			if (ach == null)
			{
				ach = new Achievement { id = achievementID };
				achievements.Add(ach);
			}
			ach.percentCompleted = Math.Max(ach.percentCompleted, progress);
			ach.lastReportedDate = DateTime.Now;
			if (callback != null) callback(true);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (callback != null) callback(descriptions.ToArray());
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null) callback(achievements.ToArray());
		}

		public IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		/// <summary>Keeps the local user's best score on the board.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			List<Score> list;
			if (!boards.TryGetValue(board, out list))
			{
				list = new List<Score>();
				boards[board] = list;
			}
			Score mine = list.Find(s => s.userID == localUser.id);
			if (mine == null)
			{
				list.Add(new Score(board, score, localUser.id, DateTime.Now, 0));
			}
			else if (score > mine.value)
			{
				mine.value = score;
				mine.date = DateTime.Now;
			}
			if (callback != null) callback(true);
		}

		/// <summary>The board's scores, highest first, ranked from 0 as the callers read them; empty for an unknown board.</summary>
		private Score[] Ranked(string board)
		{
			List<Score> list;
			if (board == null || !boards.TryGetValue(board, out list)) return new Score[0];
			list.Sort((a, b) => b.value.CompareTo(a.value));
			for (int i = 0; i < list.Count; i++) list[i].rank = i;
			return list.ToArray();
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Score[] ranked = Ranked(leaderboardID);
			if (callback != null) callback(ranked);
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		/// <summary>Fills the board with all its scores (the range is not applied, as in Unity's Local).</summary>
		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			Leaderboard lb = (Leaderboard)board;
			Score[] ranked = Ranked(lb.id);
			lb.scores = ranked;
			lb.maxRange = (uint)ranked.Length;
			lb.localUserScore = Array.Find(ranked, s => s.userID == localUser.id);
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: ShowAchievementsUI (no native UI in the stand-in)");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Social: ShowLeaderboardUI (no native UI in the stand-in)");
		}
	}
}
