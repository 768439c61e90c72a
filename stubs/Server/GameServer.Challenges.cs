// Stand-in for the game's server: the mob challenges (fmi, fmr, fmg, fmgl, fmgs, fmpu, fmcp) and the startup query (sq4).
// A challenge is kept as the JSON object the admin console sent (BeldeToData.Encode), by its ChallengeId. It runs from
// StartDate for ChallengeDurationInDays; each win while it runs counts in QualifCurrent (the answer says whether it is the
// device's first), and once that reaches QualifObjective the challenge is COMPLETED (State 2) and, after it ends, the
// devices that beat it can claim its prize once.
//
// sq4 answers base64 of a JSON object with the parts cmdFilter asks for (bits): 1 the mobs ("nextMobDate": StartDate of
// the next challenge to start, 0 if none; "mobCurrent": the last challenge to have started, which may have ended since, or
// null), 2 the player's game data (none is kept here: the game's data-store ops are not in its code), 4 the settings
// ("interstitialsEnabled").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		private const int STATE_COMPLETED = 2;

		private readonly SortedDictionary<int, JsonObject> challenges = new SortedDictionary<int, JsonObject>();
		private readonly Dictionary<int, HashSet<string>> winners = new Dictionary<int, HashSet<string>>();
		private readonly HashSet<string> claimed = new HashSet<string>();

		// Serialize writes numbers as strings; both forms are read.
		private static int Int(JsonObject o, string key, int def)
		{
			JsonNode node = o[key];
			if (node == null) return def;
			int v;
			if (node is JsonValue value && value.TryGetValue(out v)) return v;
			double d;
			if (node is JsonValue dv && dv.TryGetValue(out d)) return (int)d;
			return int.TryParse(node.ToString(), out v) ? v : def;
		}

		private static DateTime Start(JsonObject c) { return epoch.AddSeconds(Int(c, "StartDate", 0)); }

		private static DateTime End(JsonObject c) { return Start(c).AddDays(Int(c, "ChallengeDurationInDays", 0)); }

		private static bool Running(JsonObject c) { return Start(c) <= DateTime.UtcNow && DateTime.UtcNow < End(c); }

		private string Challenge(string op, string[] f)
		{
			string bad = Check(f, op == "fmgl" ? 5 : op == "fmg" || op == "fmpu" || op == "fmcp" ? 4 : 3, true);
			if (bad != null) return bad;
			int id = 0;
			if (op != "fmi" && op != "fmr" && op != "fmgl" && !int.TryParse(f[1], out id)) return Err("bad request");
			JsonObject c;
			challenges.TryGetValue(id, out c);
			switch (op)
			{
				case "fmi":
					JsonNode sent = JsonNode.Parse(Decode(f[1]));
					foreach (JsonObject o in sent is JsonArray arr ? arr.OfType<JsonObject>() : new[] { (JsonObject)sent })
					{
						int cid = Int(o, "ChallengeId", 0);
						if (cid <= 0) cid = challenges.Count == 0 ? 1 : challenges.Keys.Max() + 1;
						o["ChallengeId"] = cid;
						challenges[cid] = (JsonObject)o.DeepClone();
					}
					return Res("ok");
				case "fmr":
					foreach (JsonNode n in JsonNode.Parse(Decode(f[1])).AsArray())
						challenges.Remove((int)n);
					return Res("ok");
				case "fmg":
					return Res(c == null ? "empty" : c.ToJsonString());
				case "fmgl":
					bool testing = f[2] == "1", all = f[3] == "1";
					return Res(new JsonArray(challenges.Values
						.Where(x => all || (DateTime.UtcNow < End(x) && (testing || Start(x) <= DateTime.UtcNow)))
						.Select(x => (JsonNode)x.DeepClone()).ToArray()).ToJsonString());
				case "fmgs":
					if (c == null) return Res("empty");
					JsonObject status = new JsonObject();
					foreach (string key in new[] { "ChallengeId", "QualifObjective", "QualifCurrent", "StartDate", "ChallengeDurationInDays", "State" })
						status[key] = Int(c, key, key == "State" ? STATE_COMPLETED : 0);
					return Res(status.ToJsonString());
				case "fmpu":
					if (c == null || !Running(c)) return Err("challenge not running");
					if (!winners.ContainsKey(id)) winners[id] = new HashSet<string>();
					bool firstWin = winners[id].Add(f[2]);
					c["QualifCurrent"] = Int(c, "QualifCurrent", 0) + 1;
					if (Int(c, "QualifCurrent", 0) >= Int(c, "QualifObjective", 0)) c["State"] = STATE_COMPLETED;
					return Res(firstWin ? "ok" : "already");
				default: // fmcp
					bool finished = c != null && DateTime.UtcNow >= End(c);
					bool can = finished && Int(c, "State", STATE_COMPLETED) == STATE_COMPLETED && winners.ContainsKey(id) && winners[id].Contains(f[2])
						&& claimed.Add(id + "." + f[2]);
					JsonObject prize = new JsonObject
					{
						["validChallengeId"] = c != null,
						["challengeIsFinished"] = finished,
						["canClaimPrize"] = can,
						["rewardType"] = c == null ? -1 : Int(c, "RewardType", -1),
						["rewardItemCount"] = c == null ? 0 : Int(c, "RewardItemCount", 0),
						["rewardItemId"] = c == null ? "" : (c["RewardItemId"]?.ToString() ?? ""),
					};
					return Res(prize.ToJsonString());
			}
		}

		private string StartupQuery(string[] f)
		{
			string bad = Check(f, 7, true);
			if (bad != null) return bad;
			int filter;
			if (!int.TryParse(f[5], out filter)) return Err("bad request");
			bool testing = f[4] == "1";
			JsonObject info = new JsonObject();
			if ((filter & 1) != 0)
			{
				JsonObject next = challenges.Values.Where(x => Start(x) > DateTime.UtcNow).OrderBy(Start).FirstOrDefault();
				JsonObject current = challenges.Values.Where(x => Start(x) <= DateTime.UtcNow || (testing && DateTime.UtcNow < End(x)))
					.OrderByDescending(Start).FirstOrDefault();
				info["nextMobDate"] = next == null ? 0 : Int(next, "StartDate", 0);
				info["mobCurrent"] = current == null ? null : current.DeepClone();
			}
			if ((filter & 4) != 0)
				info["interstitialsEnabled"] = InterstitialsEnabled;
			return Res(StringUtil.EncodeTo64(info.ToJsonString()));
		}
	}
}
