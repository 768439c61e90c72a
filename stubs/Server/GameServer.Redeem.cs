// Stand-in for the redeem-code service (GET /ActivityCode/NormalCode.html?gname=&pname=&code=&id=, the address
// RedemptionCode.RedeemAddress points at). Its reply is "O|code|gifts" for a code that gives gifts, "A|code" for one
// already used and "N|code" for one that does not exist. No code is on sale or given out here, so, as a licence server
// would, it refuses every code: "N|code".
using System;
using System.Collections.Generic;
using System.Web;

namespace Server
{
	public partial class GameServer
	{
		private readonly List<string> redeemCodes = new List<string>();

		/// <summary>The codes players tried to redeem, in order.</summary>
		public List<string> RedeemCodes()
		{
			lock (store)
				return new List<string>(redeemCodes);
		}

		private string Redeem(Uri url)
		{
			if (url.AbsolutePath != "/ActivityCode/NormalCode.html") return null;
			string code = HttpUtility.ParseQueryString(url.Query)["code"] ?? string.Empty;
			redeemCodes.Add(code);
			return "N|" + code;
		}
	}
}
