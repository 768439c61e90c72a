/*
 * Handles the popup for the special gift offered at SpecialGift3 in the same way as
 * SpecialGift2Popup. It buys item 2022 on Yes and grants 50 of item 203 on success. Unlike
 * SpecialGift2Popup, it resumes a game in progress: on a close other than Yes, after any purchase
 * result, and when its error popup closes. Outside a game, the error popup's close runs "GoNext".
 */
using UnityEngine;

public class SpecialGift3Popup : MonoBehaviour
{
    private GUI3DPopup popup;

    private void OnEnable()
    {
        if (popup == null)
        {
            popup = this.GetComponent<GUI3DPopup>();
        }
        if (popup != null)
        {
            // Hooked on enable and unhooked in OnDisable, so each open handles its close once.
            popup.CloseEvent += OnCloseBuyPopup;
            object[] paramList = popup.Params;
            if (paramList != null)
            {
                if (popup.Icon != null && paramList.Length >= 2 && paramList[0] is string && paramList[1] is string)
                {
                    string name = paramList[0] as string;
                    string category = paramList[1] as string;
                    float resizeFactor = 1;
                    if (paramList.Length >= 3 && paramList[2] is float)
                    {
                        resizeFactor = (float)paramList[2];
                    }
                    GUI3DSkinType skin = GUI3DGlobalParameters.Instance.GetSkinType(name, category);
                    popup.Icon.ObjectSize = Vector2.zero;
                    popup.Icon.RefreshMaterial(skin);
                    if (resizeFactor != 1)
                    {
                        popup.Icon.ObjectSize = new Vector2(popup.Icon.ObjectSize.x * resizeFactor, popup.Icon.ObjectSize.y * resizeFactor);
                        popup.Icon.RefreshMaterial(skin, true);
                    }
                }
            }
        }
    }

    private void OnDisable()
    {
        if (popup == null)
        {
            popup = this.GetComponent<GUI3DPopup>();
        }
        if (popup != null)
        {
            popup.CloseEvent -= OnCloseBuyPopup;
        }
    }

    private void OnCloseBuyPopup(GUI3DPopupManager.PopupResult result)
    {
        //Defined as show at first evaluation
        ConfigParams.Instance.SpecialGiftAlreadyShown = true;
        // The shown flag is already set before this branch, whatever the result.
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {
            GUI3DPopupManager.Instance.ShowPopup("Processing");
            Shop.Instance.Purchase(2022, OnPurchase);
        }else if(GameLogic.Started)
        {
            //if user keeps waiting for popup
            MonoBehaviorSingletonGUI3D<ResumeCountDownGUI>.Instance.ResumeGame();
        }
    }

    private void OnClose(GUI3DPopupManager.PopupResult result)
    {
        // Inside a started game the close resumes play; outside one the flow moves on with
        // "GoNext".
        if (GameLogic.Started)
        {
            MonoBehaviorSingletonGUI3D<ResumeCountDownGUI>.Instance.ResumeGame();
        }
        else
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext",true);
        }
    }

    private void OnPurchase(Shop.PurchaseResult res, string error)
    {
        if (res == Shop.PurchaseResult.Ok)
        {
            Debug.Log("Closed OK");
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes, true);
            // On success the purchase is reported through the GA.Buy tracking call, then 50 of
            // item 203 are added.
            Umeng.GA.Buy("item-3", 50, 8);

            Shop.Instance.AddItemToInventory(203, 50, true);
        }
        else if (res == Shop.PurchaseResult.Error)
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No, true);
            Debug.LogError("Purchase failed: " + error);
            error = GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation");
            GUI3DPopupManager.Instance.ShowPopup("Error", error, GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"), new GUI3DPopupManager.OnCloseCallback(OnClose));
        }
        else
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        }
        // Runs after every branch. On the Error path the error popup's OnClose also calls
        // ResumeGame while GameLogic.Started is true.
        if (GameLogic.Started)
        {
            MonoBehaviorSingletonGUI3D<ResumeCountDownGUI>.Instance.ResumeGame();
        }
    }

}
