// Stand-in for Kongregate's web API call that uses up an item the player bought on Kongregate's store
// (GET /api/use_item.json?api_key=&game_auth_token=&user_id=&id=, the address KonUseItem.CMD_URL points at). Its reply
// is JSON: {"success":true,...} once the item is used. No one buys on that store here, so there is never an item to use:
// every call answers {"success":false,"error":"item_not_found",...}.
using System;

namespace Server
{
	public partial class GameServer
	{
		private string Kongregate(Uri url)
		{
			if (url.AbsolutePath != "/api/use_item.json") return null;
			return "{\"success\":false,\"error\":\"item_not_found\",\"error_description\":\"The player has no such item.\"}";
		}
	}
}
