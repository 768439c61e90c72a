// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.Score: one user's score on a leaderboard.
using System;
using System.Globalization;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Score : IScore
	{
		public Score(string leaderboardID, long value, string userID, DateTime date, int rank)
		{
			this.leaderboardID = leaderboardID;
			this.value = value;
			this.userID = userID;
			this.date = date;
			this.rank = rank;
		}

		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get; internal set; }
		public string formattedValue { get { return value.ToString(CultureInfo.InvariantCulture); } }
		public string userID { get; internal set; }
		/// <summary>Zero-based place on the board (the best is 0), set when the board is loaded.</summary>
		public int rank { get; internal set; }
	}
}
