using System;
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The shop's server side: the daily offer (DailyOffer, as the Startup scene holds it, and its tester form) against the
	/// server stand-in started in-process on a free port, and the web store's item use (KonUseItem) against its stand-in.
	/// </summary>
	public class ShopTests : GameTest
	{
		private readonly Server.GameServer server = new Server.GameServer();

		public ShopTests()
		{
			server.Start(0);
			Load("Startup");
			GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
		}

		public override void Dispose()
		{
			server.Stop();
			base.Dispose();
		}

		private static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 3000 && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		[Fact]
		public void TheOfferTesterShowsNextSaturdaysOffer()
		{
			DateTime saturday = DateUtil.GetNextDateOfDayOfWeek(DateTime.Now, DayOfWeek.Saturday);
			server.AddOffer(saturday, 2, 30, 4207);
			Load("ServerTesters");

			GUIRecorder.QueuePress("Get Offer");
			RunUntil(() => System.Linq.Enumerable.Contains(GUIRecorder.LastFrame, "[label] Item: 4207"));

			Assert.Contains("[label] Discount: 30", GUIRecorder.LastFrame);
			Assert.Contains("[label] Offer Len: 2", GUIRecorder.LastFrame);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheOfferRunningTodayIsFetchedAndNoneWhenNoneRuns()
		{
			bool? res = null;
			DailyOfferInfo offer = null;
			DailyOffer.Instance.GetOffer((ok, doi) => { res = ok; offer = doi; });
			RunUntil(() => res != null);
			Assert.False(res);
			Assert.Equal(-2, offer.itemId);

			// Two offers: the one that started last runs today; one ended yesterday.
			server.AddOffer(DateTime.UtcNow.Date.AddDays(-5), 4, 10, 200);
			server.AddOffer(DateTime.UtcNow.Date.AddDays(-1), 3, 25, 4017);
			res = null;
			DailyOffer.Instance.GetOffer((ok, doi) => { res = ok; offer = doi; });
			RunUntil(() => res != null);

			Assert.True(res);
			Assert.Equal(4017, offer.itemId);
			Assert.Equal(25, offer.discount);
			Assert.Equal(DateTime.UtcNow.Date.AddDays(2), offer.expireDate);
			Assert.False(offer.HasExpired());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void UsingAWebStoreItemIsRefused()
		{
			KonUseItem.CMD_URL = "http://127.0.0.1:" + server.Port + "/api/use_item.json";
			bool? res = null;
			Hashtable reply = null;
			KonUseItem.UseItem("key", "token", 7, 2021, (ok, ht) => { res = ok; reply = ht; });
			RunUntil(() => { KonUseItem.Update(); return res != null; });

			Assert.True(res);
			Assert.Equal(false, reply["success"]);
		}
	}
}
