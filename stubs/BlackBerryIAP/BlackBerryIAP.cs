// Stand-in for the BlackBerry 10 payment plug-in (BlackBerryIAP): the connection mode and the purchase events the in-app
// code listens to. There is no BlackBerry World store here: nothing is ever bought, so no event is raised.
using System;

public static class BlackBerryIAP
{
	public enum ErrorCode
	{
		None,
		UserCancelled
	}

	public class PurchaseEventArgs : EventArgs
	{
		public string DigitalGoodSKU;
	}

	public class ErrorEventArgs : EventArgs
	{
		public ErrorCode Error;
		public string ErrorText;
	}

	public static event Action<PurchaseEventArgs> PurchaseSuccessfulEvent;
	public static event Action<ErrorEventArgs> PurchaseFailedEvent;

	/// <summary>
	/// Live or local (test) payments; with no store here both are the same.
	/// </summary>
	public static void SetConnectionMode(bool local)
	{
	}
}
