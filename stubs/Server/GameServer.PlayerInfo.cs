// Stand-in for the game's server: the player reports (api, adi, aps, pib, pvcb, pisl) and player variables (pivar, puvar).
using System.Collections.Generic;

namespace Server
{
	public partial class GameServer
	{
		// op -> (fields with token and hash, whether the first field is a token, the base64 fields after the token)
		private static readonly Dictionary<string, (int count, bool token, int[] b64)> reports = new Dictionary<string, (int, bool, int[])>
		{
			{ "api", (11, true, new[] { 0, 1, 2, 3, 6, 7, 8 }) },
			{ "adi", (6, true, new[] { 0, 1, 2, 3 }) },
			{ "aps", (7, true, new[] { 0 }) },
			{ "pib", (5, true, new[] { 0 }) },
			{ "pvcb", (5, true, new[] { 0 }) },
			{ "pisl", (4, false, new[] { 0 }) },
		};

		private readonly Dictionary<string, List<string[]>> received = new Dictionary<string, List<string[]>>();
		private readonly Dictionary<string, string[]> playerVars = new Dictionary<string, string[]>();

		/// <summary>The reports received for op, in order, each as its fields (without token and hash, base64 decoded).</summary>
		public List<string[]> Received(string op)
		{
			lock (store)
				return received.TryGetValue(op, out List<string[]> list) ? new List<string[]>(list) : new List<string[]>();
		}

		/// <summary>The parameters last stored for a device's variable (pivar/puvar), or null.</summary>
		public string[] PlayerVar(string devId, string varName)
		{
			lock (store)
				return playerVars.TryGetValue(devId + "." + varName, out string[] values) ? values : null;
		}

		private string PlayerInfo(string op, string[] f)
		{
			if (op == "pivar" || op == "puvar")
			{
				int n;
				if (f.Length < 5 || !int.TryParse(f[2], out n) || n < 1 || n > 3) return Err("bad request");
				string bad = Check(f, 4 + n, false);
				if (bad != null) return bad;
				string key = Decode(f[0]) + "." + Decode(f[1]);
				string[] values = new string[n];
				for (int i = 0; i < n; i++) values[i] = Decode(f[3 + i]);
				playerVars[key] = values;
				return Res("ok");
			}
			var spec = reports[op];
			string error = Check(f, spec.count, spec.token);
			if (error != null) return error;
			int skip = spec.token ? 1 : 0;
			string[] fields = new string[f.Length - 1 - skip];
			for (int i = 0; i < fields.Length; i++)
				fields[i] = System.Array.IndexOf(spec.b64, i) >= 0 ? Decode(f[skip + i]) : f[skip + i];
			if (!received.ContainsKey(op)) received[op] = new List<string[]>();
			received[op].Add(fields);
			return Res("ok");
		}
	}
}
