// Stand-in for the game's server: leaderboard types (lta, ltl) and scores (lbas2, lbgs, lbgsf, lbgsid, lbttr).
// A board ranks each player's best score (low to high when its type says so, else high to low); the DAY board counts
// scores since 00:00 UTC, the WEEK board since Monday 00:00 UTC, when it also resets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public partial class GameServer
	{
		private class LeaderboardTypeRow
		{
			public string id, name;
			public bool lowToHigh;
			public int minScore, maxScore;
		}

		private class ScoreRow
		{
			public string lbId, playerId, alias;
			public int score, level;
			public DateTime date;
		}

		private readonly List<LeaderboardTypeRow> types = new List<LeaderboardTypeRow>();
		private readonly List<ScoreRow> scores = new List<ScoreRow>();

		private string TypeAdd(Dictionary<string, string> form)
		{
			string id, name, low, min, max;
			int minScore, maxScore;
			if (!form.TryGetValue("id", out id) || id.Length == 0 || !form.TryGetValue("name", out name) || !form.TryGetValue("lowToHigh", out low)
				|| !form.TryGetValue("minScore", out min) || !int.TryParse(min, out minScore) || !form.TryGetValue("maxScore", out max) || !int.TryParse(max, out maxScore))
				return Err("bad request");
			types.RemoveAll(t => t.id == id);
			types.Add(new LeaderboardTypeRow { id = id, name = name, lowToHigh = low == "true", minScore = minScore, maxScore = maxScore });
			return Res("ok");
		}

		private string TypeList()
		{
			if (types.Count == 0) return Res(StringUtil.EncodeTo64("empty"));
			return Res(StringUtil.EncodeTo64(string.Join("[sep]", types.Select(t =>
				string.Join(";", t.id, t.name, t.lowToHigh ? "true" : "false", t.minScore.ToString(), t.maxScore.ToString())))));
		}

		private LeaderboardTypeRow TypeOf(string lbId) { return types.FirstOrDefault(t => t.id == lbId); }

		private string AddScore(string[] f)
		{
			string bad = Check(f, 7, true);
			if (bad != null) return bad;
			int score, level;
			if (!int.TryParse(f[4], out score) || !int.TryParse(f[5], out level)) return Err("bad request");
			string lbId = Decode(f[3]);
			LeaderboardTypeRow type = TypeOf(lbId);
			// -1 is a type's "no limit".
			if (type != null && ((type.minScore != -1 && score < type.minScore) || (type.maxScore != -1 && score > type.maxScore)))
				return Err("score out of range");
			scores.Add(new ScoreRow { lbId = lbId, playerId = Decode(f[1]), alias = Decode(f[2]), score = score, level = level, date = DateTime.UtcNow });
			return Res("ok");
		}

		/// <summary>Each player's best score on the board within the time scope, best first.</summary>
		private List<ScoreRow> Board(string lbId, int scope, out bool ascending)
		{
			LeaderboardTypeRow type = TypeOf(lbId);
			bool asc = ascending = type != null && type.lowToHigh;
			DateTime since = scope == 0 ? DateTime.UtcNow.Date : scope == 1 ? NextReset().AddDays(-7) : DateTime.MinValue;
			return scores.Where(s => s.lbId == lbId && s.date >= since)
				.GroupBy(s => s.playerId)
				.Select(g => (asc ? g.OrderBy(s => s.score) : g.OrderByDescending(s => s.score)).ThenBy(s => s.date).First())
				.OrderBy(s => asc ? s.score : -(long)s.score).ThenBy(s => s.date)
				.ToList();
		}

		private static string Row(ScoreRow s)
		{
			return string.Join(";", StringUtil.EncodeTo64(s.playerId), StringUtil.EncodeTo64(s.alias), s.score.ToString(), Seconds(s.date).ToString(), s.level.ToString());
		}

		private string GetScores(string[] f)
		{
			int start, count, scope;
			if (f.Length != 4 || !int.TryParse(f[1], out start) || !int.TryParse(f[2], out count) || !int.TryParse(f[3], out scope) || start < 0 || count < 0)
				return Err("bad request");
			bool asc;
			List<ScoreRow> board = Board(Decode(f[0]), scope, out asc);
			return Res(StringUtil.EncodeTo64(string.Join("[sep]", board.Skip(start).Take(count).Select(Row))));
		}

		private string GetScoresFriends(string[] f)
		{
			int scope;
			if (f.Length < 4 || !int.TryParse(f[1], out scope)) return Err("bad request");
			HashSet<string> players = new HashSet<string>(f.Skip(2).Where(s => s.Length > 0).Select(Decode));
			bool asc;
			List<ScoreRow> board = Board(Decode(f[0]), scope, out asc).Where(s => players.Contains(s.playerId)).ToList();
			return Res(StringUtil.EncodeTo64((asc ? "asc;" : "desc;") + string.Join("[sep]", board.Select(Row))));
		}

		private string GetScoreById(string[] f)
		{
			string bad = Check(f, 3, false);
			if (bad != null) return bad;
			bool asc;
			string playerId = Decode(f[0]);
			ScoreRow best = Board(Decode(f[1]), 2, out asc).FirstOrDefault(s => s.playerId == playerId);
			return best == null ? Err("no score") : Res(best.score.ToString());
		}

		/// <summary>The next weekly reset: Monday 00:00 UTC.</summary>
		private static DateTime NextReset()
		{
			DateTime today = DateTime.UtcNow.Date;
			int days = ((int)DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7;
			return today.AddDays(days == 0 ? 7 : days);
		}
	}
}
