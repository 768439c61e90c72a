/*
 * Implements ISolnoLioInApp together with the OuyaSDK gamer-UUID, product and purchase listener
 * interfaces. Each request method gives a fixed answer: false from CanMakePayments and
 * IsInAppPurchased, and null for both transaction lists. The listener methods turn SDK results
 * into the shared callback shapes. A purchase success passes the product identifier, an empty
 * receipt and the stored quantity. A purchase failure or a product-fetch cancel gives an empty
 * error string, while a product-fetch failure passes the SDK's message through.
 */
using System.Collections.Generic;

public class SolnoLioInAppOuya : ISolnoLioInApp, OuyaSDK.IFetchGamerUUIDListener, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener
{
    private ISolnoLioInAppOnSuccess onSuccess = null;
    private ISolnoLioInAppOnError onError = null;
    private ISolnoLioInAppOnError onCancel = null;
    private ISolnoLioInAppProductInfo onProductInfo = null;
    private string id = string.Empty;
    private Dictionary<string, OuyaSDK.Product> productsDictionary;
    private int quantity = 0;


    public SolnoLioInAppOuya()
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

    public void RequestProductData(string id, ISolnoLioInAppProductInfo onProductInfo, ISolnoLioInAppOnError onError)
    {
    }

    public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnSuccess onPurchaseSuccess)
    {
    }

    public void OuyaFetchGamerUUIDOnSuccess(string gamerUUID)
    {
    }

    public void OuyaFetchGamerUUIDOnFailure(int errorCode, string errorMessage)
    {
    }

    public void OuyaFetchGamerUUIDOnCancel()
    {
    }

    public void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
    {
        if (onSuccess != null)
        {
            // The identifier comes from the product the SDK returns, not from the id field.
            onSuccess(product.getIdentifier(), string.Empty, quantity);
        }
    }

    /// <summary>
    /// The error code and message are dropped, so callers get only an empty string.
    /// </summary>
    public void OuyaPurchaseOnFailure(int errorCode, string errorMessage)
    {
        if (onError != null)
        {
            onError(string.Empty);
        }
    }

    public void OuyaPurchaseOnCancel()
    {
        if (onCancel != null)
        {
            onCancel(string.Empty);
        }
    }

    public void OuyaGetProductsOnSuccess(List<OuyaSDK.Product> products)
    {
    }

    /// <summary>
    /// Unlike a purchase failure, the SDK's message is forwarded here.
    /// </summary>
    public void OuyaGetProductsOnFailure(int errorCode, string errorMessage)
    {
        if (onError != null)
        {
            onError(errorMessage);
        }
    }

    /// <summary>
    /// A product-fetch cancel is reported through onError, not onCancel.
    /// </summary>
    public void OuyaGetProductsOnCancel()
    {
        if (onError != null)
        {
            onError(string.Empty);
        }
    }
}
