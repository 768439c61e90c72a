/*
 * Implements ISolnoLioInApp with fixed answers: no item is ever reported as purchased, the
 * transaction lists are null, RequestProductData passes null to its callback and
 * RestoreTransactions reports an empty error. canMakePayments starts false and is changed only by
 * the BillingSupported and BillingNotSupported handlers. OnCancelAndRefund raises OnRefundEvent
 * for a refunded id but drops a repeat of the same id within 30 seconds.
 */
using UnityEngine;

public class SolnoLioInAppWP8 : ISolnoLioInApp
{
    private ISolnoLioInAppOnSuccess onSuccess = null;
    private ISolnoLioInAppOnError onError = null;
    private ISolnoLioInAppOnError onCancel = null;
    private string id;
    private int quantity = 0;

    #region Events
    public delegate void OnRefund(string id);
    public event OnRefund OnRefundEvent;
    #endregion

    private bool isConsumable;

    private float lastTimeCancel = 0;
    private string lastId = string.Empty;

    private bool canMakePayments = false;

    public void Init(string publicKey)
    {
    }

    public bool CanMakePayments()
    {
        return this.canMakePayments;
    }

    public void Buy(string id, int quantity, ISolnoLioInAppOnSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnError onCancel)
    {
        // The quantity is dropped because the four-argument overload takes none.
        Buy(id, onSuccess, onError, onCancel);
    }

    public void Buy(string id, ISolnoLioInAppOnSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnError onCancel)
    {
    }

    public bool IsInAppPurchased(string id)
    {
        return false;
    }


    private void BillingSupported()
    {
        this.canMakePayments = true;
    }

    private void BillingNotSupported(string error)
    {
        this.canMakePayments = false;
    }

    public void RequestProductData(string pids, ISolnoLioInAppProductInfo onProductInfo, ISolnoLioInAppOnError onError)
    {
        // onProductInfo is called without a null check, so callers must pass one.
        onProductInfo(null);
    }


    private void OnCancelAndRefund(string id, string developerPayload)
    {
        // Example: a refund for "a" at 10 s raises the event. Another for "a" at 35 s is dropped,
        // since 25 is under 30. One for "b" at 35 s passes and makes "b" the remembered id.
        if (Time.time - lastTimeCancel < 30 && lastId == id)
        {
            return;
        }

        lastTimeCancel = Time.time;
        lastId = id;

        if (OnRefundEvent != null)
        {
            OnRefundEvent(id);
        }
    }

    public void RestorePurchases(ISolnoLioInApRestorePurchasesDone cb)
    {
        // Calls back at once when a callback is given; nothing is restored first.
        if (cb != null)
        {
            cb();
        }
    }

    public string[] GetAllTransactions()
    {
        return null;
    }

    public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnSuccess onPurchaseSuccess)
    {
        if (onError != null)
        {
            onError(string.Empty);
        }
    }

    public string[] GetAllTransactionsReceipts()
    {
        return null;
    }

    public void Shutdown()
    {

    }
}
