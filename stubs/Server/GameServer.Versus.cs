// Stand-in for the game's server: the versus multiplayer matches (vsm, vsr, vgl, vgd, vrf).
// A match is kept as the JSON object its sender sent (VersusMatchData.Serialize), under the id this server gives it, with
// its creation date. It is listed to its sender as sent and to its receiver as received until the receiver replies
// (time and attempts); then it is listed to its sender as finished, until the sender removes it. The description (seed,
// path, avatar) is left out of the lists and handed out on request, to the receiver only. Each player's list has a
// version, raised whenever one of the player's matches changes; a list request at the current version is answered
// "SameVersion".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		private static readonly string[] matchInts = { "CreationDate", "SenderEndTimeMs", "SenderRetries", "ReceiverEndTimeMs", "ReceiverRetries", "Seed" };
		private static readonly string[] descriptionKeys = { "Seed", "SenderPathBase64", "SenderDescriptionBase64" };

		private readonly List<JsonObject> matches = new List<JsonObject>();
		private readonly HashSet<string> replied = new HashSet<string>();
		private readonly HashSet<string> removed = new HashSet<string>();
		private readonly Dictionary<string, int> listVersions = new Dictionary<string, int>();
		private int lastMatchId;

		private string Versus(string op, string[] f)
		{
			string bad = Check(f, 4, true);
			if (bad != null) return bad;
			string player = Decode(f[1]);
			switch (op)
			{
				case "vsm":
				{
					JsonObject sent = JsonNode.Parse(Decode(f[2])) as JsonObject;
					if (sent == null || Text(sent, "ReceiverId") == "" || Text(sent, "VersusId") == "") return Err("bad match");
					JsonObject match = new JsonObject();
					foreach (string key in new[] { "VersusId", "ReceiverId", "SenderPathBase64", "SenderDescriptionBase64" })
						match[key] = Text(sent, key);
					foreach (string key in matchInts)
						match[key] = Int(sent, key, 0);
					match["MatchId"] = (++lastMatchId).ToString();
					match["SenderId"] = player;
					match["CreationDate"] = Seconds(DateTime.UtcNow);
					match["ReceiverEndTimeMs"] = 0;
					match["ReceiverRetries"] = 0;
					matches.Add(match);
					Changed(player, Text(match, "ReceiverId"));
					return Res(Text(match, "MatchId"));
				}
				case "vsr":
				{
					JsonObject reply = JsonNode.Parse(Decode(f[2])) as JsonObject;
					JsonObject match = reply == null ? null : Find(Text(reply, "MatchId"));
					if (match == null || Text(match, "ReceiverId") != player) return Err("no such match");
					if (!replied.Add(Text(match, "MatchId"))) return Err("already replied");
					match["ReceiverEndTimeMs"] = Int(reply, "ReceiverEndTimeMs", 0);
					match["ReceiverRetries"] = Int(reply, "ReceiverRetries", 0);
					Changed(Text(match, "SenderId"), player);
					return Res("ok");
				}
				case "vgl":
				{
					int version;
					if (!int.TryParse(f[2], out version)) return Err("bad request");
					int current = ListVersion(player);
					if (version == current) return Res("SameVersion");
					JsonObject list = new JsonObject
					{
						["PlayerId"] = player,
						["Version"] = current,
						["SentMatches"] = Listed(m => Text(m, "SenderId") == player && !replied.Contains(Text(m, "MatchId"))),
						["ReceivedMatches"] = Listed(m => Text(m, "ReceiverId") == player && !replied.Contains(Text(m, "MatchId"))),
						["FinishedMatches"] = Listed(m => Text(m, "SenderId") == player && replied.Contains(Text(m, "MatchId")) && !removed.Contains(Text(m, "MatchId"))),
					};
					return Res(list.ToJsonString());
				}
				case "vgd":
				{
					JsonArray descriptions = new JsonArray();
					foreach (JsonNode id in JsonNode.Parse(Decode(f[2])).AsArray())
					{
						JsonObject match = Find(id?.ToString());
						if (match == null || Text(match, "ReceiverId") != player) continue;
						JsonObject description = new JsonObject();
						foreach (string key in descriptionKeys)
							description[key] = match[key]?.DeepClone();
						descriptions.Add(new JsonObject
						{
							["MatchId"] = Text(match, "MatchId"),
							["Description"] = StringUtil.EncodeTo64(description.ToJsonString()),
						});
					}
					return Res(descriptions.ToJsonString());
				}
				default: // vrf
				{
					foreach (JsonNode id in JsonNode.Parse(Decode(f[2])).AsArray())
					{
						JsonObject match = Find(id?.ToString());
						if (match != null && Text(match, "SenderId") == player && replied.Contains(Text(match, "MatchId")))
							removed.Add(Text(match, "MatchId"));
					}
					Changed(player);
					return Res("ok");
				}
			}
		}

		private static string Text(JsonObject o, string key) { return o[key]?.ToString() ?? ""; }

		private JsonObject Find(string matchId) { return matches.FirstOrDefault(m => Text(m, "MatchId") == matchId); }

		private int ListVersion(string player)
		{
			int version;
			return listVersions.TryGetValue(player, out version) ? version : 0;
		}

		private void Changed(params string[] players)
		{
			foreach (string player in players.Distinct())
				listVersions[player] = ListVersion(player) + 1;
		}

		// The matches as listed: everything but the description.
		private JsonArray Listed(Func<JsonObject, bool> which)
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject match in matches.Where(which))
			{
				JsonObject entry = (JsonObject)match.DeepClone();
				foreach (string key in descriptionKeys)
					entry.Remove(key);
				list.Add(entry);
			}
			return list;
		}
	}
}
