/*
 * Implements the in-app purchase interface for BlackBerry. CanMakePayments and IsInAppPurchased
 * return false, and both transaction queries return null. The two purchase event handlers detach
 * themselves and pass the outcome to the stored callbacks.
 */
using UnityEngine;

public class SolnoLioInAppBlackBerry : ISolnoLioInApp 
{
	/// <summary>
	/// The stored callbacks; each handler checks for null before calling one.
	/// </summary>
	private ISolnoLioInAppOnSuccess onSuccess;
	private ISolnoLioInAppOnError onError;
	private ISolnoLioInAppOnError onCancel;
	/// <summary>
	/// Passed back to onSuccess, because the success event carries only the SKU.
	/// </summary>
	private int quantity;
	
	public SolnoLioInAppBlackBerry()
	{
		BlackBerryIAP.SetConnectionMode(false);
	}
	
	public void Init(string publicKey)
	{
	}
	
	public void Shutdown()
	{
	}
	
	public bool CanMakePayments()
	{
		return false;
	}
	
	public void Buy(string id, 
					int quantity, 
					ISolnoLioInAppOnSuccess onSuccess, 
					ISolnoLioInAppOnError onError,
					ISolnoLioInAppOnError onCancel)
	{
	}
	
	private void OnPurchaseSuccess(BlackBerryIAP.PurchaseEventArgs obj)
	{
		// Both handlers are removed together, so one purchase raises at most one callback from
		// this object.
		BlackBerryIAP.PurchaseSuccessfulEvent -= OnPurchaseSuccess;
		BlackBerryIAP.PurchaseFailedEvent -= OnPurchaseFailed;
		if (onSuccess != null)
		{
			// The second argument is always empty.
			onSuccess(obj.DigitalGoodSKU, string.Empty, quantity);
		}
	}
	
    private void OnPurchaseFailed(BlackBerryIAP.ErrorEventArgs obj) 
	{
		BlackBerryIAP.PurchaseSuccessfulEvent -= OnPurchaseSuccess;
		BlackBerryIAP.PurchaseFailedEvent -= OnPurchaseFailed;
		// A user cancellation goes to onCancel and any other error goes to onError, each with the
		// error text.
		if (obj.Error == BlackBerryIAP.ErrorCode.UserCancelled)
		{
			if (onCancel != null)
			{
				onCancel(obj.ErrorText);
			}
		}
		else
		{
			if (onError != null)
			{
				onError(obj.ErrorText);
			}
		}
    }
	
	public string[] GetAllTransactions()
	{
		// NOT AVAILABLE ON BB!
		return null;
	}

	public string[] GetAllTransactionsReceipts()
	{
		// NOT AVAILABLE ON BB!
		return null;
	}
	
	public bool IsInAppPurchased(string id)
	{
		return false; // NOT AVAILABLE ON BB!
	}
	
	public void RequestProductData(string id, 
									ISolnoLioInAppProductInfo onProductInfo, 
									ISolnoLioInAppOnError onError)
	{
		
		// NOT AVAILABLE ON BB!
	}
	
	public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess,
									ISolnoLioInAppOnError onError,
									ISolnoLioInAppOnSuccess onPurchaseSuccess)
	{
		
		// NOT AVAILABLE ON BB!
	}
}
