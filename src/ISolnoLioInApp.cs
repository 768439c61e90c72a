/// <summary>
/// A platform's in-app store, as the shop uses it: buying a product (by id) reports success with its receipt, an error,
/// or a cancel; restoring reports each earlier purchase through the success callback.
/// </summary>
public interface ISolnoLioInApp
{
    void Init(string publicKey);

    void Shutdown();

    bool CanMakePayments();

    void Buy(string id, int quantity, ISolnoLioInAppOnSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnError onCancel);

    string[] GetAllTransactions();

    string[] GetAllTransactionsReceipts();

    bool IsInAppPurchased(string id);

    void RequestProductData(string id, ISolnoLioInAppProductInfo onProductInfo, ISolnoLioInAppOnError onError);

    void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnSuccess onPurchaseSuccess);
}
