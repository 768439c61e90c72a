/*
 * Implements ISolnoLioInApp on top of LihuiInAppAndroid. Only buying and purchase lookup reach the
 * native side; product-data and restore requests fail at once with an empty error. Buy stores the
 * caller's callbacks, the item id and the quantity, subscribes OnPurchase to
 * LihuiInAppAndroidManager.onInAppPurchaseFinish and starts the native purchase. OnPurchase turns
 * the returned string into a success, error or cancel and then unsubscribes.
 */
using UnityEngine;

public class SolnoLioInAppChina_CS : ISolnoLioInApp
{
    private ISolnoLioInAppOnSuccess onSuccess = null;
    private ISolnoLioInAppOnError onError = null;
    private ISolnoLioInAppOnError onCancel = null;
    private string currentId = null;
    private int quantity = 0;

    const string CallbackGameObject = "LihuiInAppAndroidManager";

    public SolnoLioInAppChina_CS()
    {
    }

    public void Init(string publicKey)
    {
        LihuiInAppAndroid.LihuiInAppInit();
    }

    public void Shutdown()
    {
    }

    public bool CanMakePayments()
    {
        // Always reports true; no capability check is made.
        return true;
    }

    public void Buy(string id, int quantity, ISolnoLioInAppOnSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnError onCancel)
    {
        this.onSuccess = onSuccess;
        this.onError = onError;
        this.onCancel = onCancel;
        currentId = id;
        this.quantity = quantity;
        Debug.Log("id======"+id);
        int localId = 0;
        // Only a numeric id is looked up in the Shop, and only to log its name and price; a
        // non-numeric id is bought without the lookup.
        if(int.TryParse(id,out localId))
        {
            MarketItemInfo itenInfo = Shop.Instance.GetItem(localId) as MarketItemInfo;
            Debug.Log("Name"+itenInfo.Name + itenInfo.LocalCurrencyPrice);
        }
        
        // Subscribed for each purchase and removed again in OnPurchase once the result arrives.
        LihuiInAppAndroidManager.onInAppPurchaseFinish += OnPurchase;
        LihuiInAppAndroid.LihuiInAppBuyItem(id,CallbackGameObject);
    }

    private void OnPurchase(string obj)
    {
        // The comparison ignores case: "true" or "TRUE" means success and "false" means error. Any
        // other string, including an empty one, counts as cancel.
        if (string.Compare(obj, "true", true) == 0)
        {
            if (onSuccess != null)
            {
                // The receipt is always empty, and the quantity is the one Buy stored.
                onSuccess(currentId, "", quantity);
            }
        }
        else if (string.Compare(obj, "false", true) == 0)
        {
            if (onError != null)
            {
                onError("");
            }
        }
        else
        {
            if (onCancel != null)
            {
                onCancel("");
            }
        }
        LihuiInAppAndroidManager.onInAppPurchaseFinish -= OnPurchase;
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
        return LihuiInAppAndroid.LihuiIsItemPurchased(id);
    }


    public void RequestProductData(string id, ISolnoLioInAppProductInfo onProductInfo, ISolnoLioInAppOnError onError)
    {
        if (onError != null)
        {
            onError("");
        }
    }

    public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError, ISolnoLioInAppOnSuccess onPurchaseSuccess)
    {
        if (onError != null)
        {
            onError("");
        }
    }


}
