/// <summary>
/// Implements ISolnoLioInApp with every operation inert: CanMakePayments and IsInAppPurchased
/// answer false, and both transaction queries return null. Buy, RequestProductData and
/// RestoreTransactions return without calling any callback they receive. The private error, cancel,
/// product-list and restore handlers have empty bodies.
/// </summary>
public class SolnoLioInAppiOS :
    ISolnoLioInApp
{
    private ISolnoLioInAppOnSuccess onSuccess = null;
    private ISolnoLioInAppOnError onError = null;
    private ISolnoLioInAppOnError onCancel = null;
    private ISolnoLioInAppProductInfo onProductInfo = null;

    public SolnoLioInAppiOS()
    {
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

    public void Buy(string id, int quantity, ISolnoLioInAppOnSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnError onCancel)
    {
    }

    public string[] GetAllTransactions()
    {
        return null;
    }

    public string[] GetAllTransactionsReceipts()
    {
        return null;
    }

    public bool IsInAppPurchased(string id)
    {
        return false;
    }

    private void PurchaseOnError(string error)
    {
    }

    private void PurchaseOnCancel(string error)
    {
    }

    /// <summary>
    /// Returns its input unchanged, with no transformation applied.
    /// </summary>
    public string Encrypt(string str)
    {
        return str;
    }

    private void ProductListRequestFailed(string error)
    {
    }

    /// <summary>
    /// Neither onProductInfo nor onError is called, so a caller waiting on either gets no answer.
    /// </summary>
    public void RequestProductData(string id, ISolnoLioInAppProductInfo onProductInfo, ISolnoLioInAppOnError onError)
    {
    }
    ISolnoLioInAppRestoreSuccess onRestoreSuccess = null;
    ISolnoLioInAppOnError onRestoreError = null;

    /// <summary>
    /// Neither onError nor either success callback is called here.
    /// </summary>
    public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnSuccess onPurchaseSuccess)
    {
    }

    private void OnRestoreTransactionsSuccess()
    {
    }

    private void OnRestoreTransactionsFailed(string error)
    {
    }
}
