// Stand-in for the game's server: the daily offers (gdo: the offer running today, gdobd: the one running on a date). An
// offer runs from its start date for its days; where offers overlap, the one that started last counts. The payload is
// "yyyyMMdd;days;discount;itemId", as DailyOfferInfo reads it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Server
{
	public partial class GameServer
	{
		private readonly SortedDictionary<DateTime, string> offers = new SortedDictionary<DateTime, string>();

		/// <summary>Puts an offer on sale: the shop item itemId at discount percent off, for days days from start (a UTC date).</summary>
		public void AddOffer(DateTime start, int days, int discount, int itemId)
		{
			lock (store)
				offers[start.Date] = string.Format("{0};{1};{2};{3}", start.ToString("yyyyMMdd", CultureInfo.InvariantCulture), days, discount, itemId);
		}

		private string Offer(string op, string[] f)
		{
			string bad = Check(f, op == "gdo" ? 2 : 3, true);
			if (bad != null) return bad;
			DateTime day = DateTime.UtcNow.Date;
			if (op == "gdobd" && !DateTime.TryParseExact(f[1], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
				return Err("bad request");
			string running = null;
			foreach (KeyValuePair<DateTime, string> offer in offers)
			{
				int days = int.Parse(offer.Value.Split(';')[1]);
				if (offer.Key <= day && day < offer.Key.AddDays(days)) running = offer.Value;
			}
			return running != null ? Res(running) : Err("no offer");
		}
	}
}
