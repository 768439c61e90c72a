// Stand-in for the Umeng game-analytics calls (Umeng.GA): items bought and used, levels finished and failed. Nothing is
// sent anywhere: each event is logged when logging is on.
namespace Umeng
{
	public class GA : Analytics
	{
		public static void Buy(string item, int amount, double price)
		{
			Log(string.Format("buy {0} x{1} at {2}", item, amount, price));
		}

		public static void Use(string item, int amount, double price)
		{
			Log(string.Format("use {0} x{1} at {2}", item, amount, price));
		}

		public static void FinishLevel(string level)
		{
			Log("finish level " + level);
		}

		public static void FailLevel(string level)
		{
			Log("fail level " + level);
		}
	}
}
