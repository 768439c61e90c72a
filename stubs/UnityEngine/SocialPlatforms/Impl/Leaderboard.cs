// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.Leaderboard: a board request (id, range) filled in by LoadScores.
namespace UnityEngine.SocialPlatforms.Impl
{
	public class Leaderboard : ILeaderboard
	{
		public Leaderboard()
		{
			id = "Invalid";
			range = new Range(1, 10);
			scores = new IScore[0];
		}

		public string id { get; set; }
		public Range range { get; set; }
		/// <summary>The local user's entry after a load, or null when the user has none.</summary>
		public IScore localUserScore { get; internal set; }
		public uint maxRange { get; internal set; }
		public IScore[] scores { get; internal set; }
	}
}
