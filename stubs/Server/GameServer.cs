// Stand-in for the game's server (the backend behind GarvaRoInfo / BlackLordInfo): an HTTP service on 127.0.0.1 that
// answers every op the game's Cmd* classes post (form fields "op" and "dt", or plain fields for lta) from an in-memory
// store, in the reply format the client parses: [res]PAYLOAD[/res] on success, [err]MESSAGE[/err] on failure.
// Signed requests are checked as the game signs them (the last '.'-field is EncodeTo64(Hasher.Hash(the fields before it)));
// a token must be one this server handed out (op gtk). A receipt (op irv) is never accepted.
// The same listener answers, by path, for two other web services the game calls: the redeem-code service
// (GameServer.Redeem.cs) and Kongregate's use_item (GameServer.Kongregate.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Server
{
	public partial class GameServer
	{
		private HttpListener listener;
		private readonly object store = new object();
		private readonly HashSet<string> tokens = new HashSet<string>();

		/// <summary>The port listened on, once started.</summary>
		public int Port { get; private set; }

		/// <summary>The address to give GarvaRoInfo (its sandbox address).</summary>
		public string Url { get { return "http://127.0.0.1:" + Port + "/garvarosff"; } }

		/// <summary>Server setting handed out by the startup query.</summary>
		public bool InterstitialsEnabled = true;

		/// <summary>Starts listening on 127.0.0.1 at port (0: a free port).</summary>
		public void Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			HttpListener l = listener;
			Task.Run(() => Serve(l));
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
		}

		private async Task Serve(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				string reply;
				try
				{
					string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					Dictionary<string, string> form = ParseForm(body);
					lock (store)
						reply = Redeem(context.Request.Url) ?? Kongregate(context.Request.Url) ?? Answer(form);
				}
				catch (Exception ex)
				{
					reply = Err("server error: " + ex.Message);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.ContentType = "text/plain";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		private static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				form[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
			}
			return form;
		}

		private string Answer(Dictionary<string, string> form)
		{
			string op;
			if (!form.TryGetValue("op", out op)) return Err("no op");
			string dt;
			string[] f = form.TryGetValue("dt", out dt) ? dt.Split('.') : new string[0];
			switch (op)
			{
				case "gtk":
					string token = Guid.NewGuid().ToString("N");
					tokens.Add(token);
					return Res(token);
				case "gsd": return Res(Seconds(DateTime.UtcNow).ToString());
				case "irv":
					if (f.Length != 4) return Err("bad request");
					// Purchase check: no receipt is accepted here.
					return Res("0");
				case "api": case "adi": case "aps": case "pib": case "pvcb": case "pisl": case "pivar": case "puvar":
					return PlayerInfo(op, f);
				case "lta": return TypeAdd(form);
				case "ltl": return TypeList();
				case "lbas2": return AddScore(f);
				case "lbgs": return GetScores(f);
				case "lbgsf": return GetScoresFriends(f);
				case "lbgsid": return GetScoreById(f);
				case "lbttr": return Res(((int)(NextReset() - DateTime.UtcNow).TotalSeconds).ToString());
				case "fmi": case "fmr": case "fmg": case "fmgl": case "fmgs": case "fmpu": case "fmcp":
					return Challenge(op, f);
				case "sq4": return StartupQuery(f);
				case "vsm": case "vsr": case "vgl": case "vgd": case "vrf":
					return Versus(op, f);
				case "gdo": case "gdobd": return Offer(op, f);
				default: return Err("unknown op " + op);
			}
		}

		/// <summary>
		/// Null when the request is signed as the game signs it (and, when withToken, starts with a token this
		/// server handed out); otherwise the error reply. count is the number of fields with the hash.
		/// </summary>
		private string Check(string[] f, int count, bool withToken)
		{
			if (f.Length != count) return Err("bad request");
			string signed = string.Join(".", f, 0, f.Length - 1);
			if (StringUtil.EncodeTo64(Hasher.Hash(signed)) != f[f.Length - 1]) return Err("bad hash");
			if (withToken && !tokens.Contains(f[0])) return Err("bad token");
			return null;
		}

		private static string Res(string payload) { return "[res]" + payload + "[/res]"; }

		private static string Err(string message) { return "[err]" + message + "[/err]"; }

		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>A UTC date as seconds since 1970-01-01, the game's int date.</summary>
		private static int Seconds(DateTime utc) { return (int)(utc - epoch).TotalSeconds; }

		private static string Decode(string b64) { return StringUtil.DecodeFrom64(b64); }
	}
}
