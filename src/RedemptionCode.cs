/*
 * Draws an IMGUI text field for a redemption code over a popup and sets up the popup icon from
 * params in the same way as InfoPopup. When the popup closes with Yes or Cancel, the code is
 * checked and a web request is started with the code and the device identifier. The request,
 * timing state and code are then left in Cdkey's static fields. The input is cleared after every
 * close.
 */
using UnityEngine;
using System.Text.RegularExpressions;
public class RedemptionCode : MonoBehaviour
{
    private GUI3DPopup popup;
    /// <summary>
    /// The typed code. OnGUI trims it every frame, and every close resets it to empty.
    /// </summary>
    public string stringtoedit;
    public Texture2D texture2D;
    /// <summary>
    /// Base address that the redeem path and query string are appended to; public, so it can be set
    /// in the inspector.
    /// </summary>
    public string RedeemAddress = "http://redeem.example:8051";
    int width;
    int height;
    void Start()
    {
        stringtoedit = string.Empty;
    }

    void OnGUI()
    {
        // A new style is built on every OnGUI call: 30-point centred white text on texture2D.
        GUIStyle style = new GUIStyle();
        style.fontSize = 30;
        style.alignment = TextAnchor.MiddleCenter;
        GUIStyleState state = new GUIStyleState();
        state.textColor = Color.white;
        state.background = texture2D;
        style.normal = state;
        // The field is laid out on a 1280x720 reference and limited to 16 characters. Trimming
        // every frame removes a space typed at either end almost at once.
        stringtoedit = GUI.TextField(AutoFit(new Rect(300, 230, 500, 80)), stringtoedit, 16, style).Trim();
    }

    Rect AutoFit(Rect rect)
    {
        // Scales from 1280x720 reference units to the real screen. On 1920x1080, (300,230,500,80)
        // becomes (450,345,750,120).
        return new Rect(rect.x / 1280 * Screen.width, rect.y / 720 * Screen.height, rect.width / 1280 * Screen.width, rect.height / 720 * Screen.height);
    }

    bool IsDigitOrLetter(string str)
    {
        // Requires one or more ASCII letters or digits, so an empty string or one containing "-"
        // fails.
        if (Regex.IsMatch(str, "(?i)^[0-9A-Za-z]+$"))
        {
            return true;
        }
        return false;
    }

    void OnEnable()
    {
        if (popup == null)
        {
            popup = this.GetComponent<GUI3DPopup>();
        }
        if (popup != null)
        {
            // Hooked on enable and unhooked in OnDisable, so each open of the popup handles its
            // close once.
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
    void OnDisable()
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
        // Both Yes and Cancel submit the code; any other result only clears the input.
        if (result == GUI3DPopupManager.PopupResult.Yes || result == GUI3DPopupManager.PopupResult.Cancel)
        {
            if(Application.internetReachability!=NetworkReachability.NotReachable)
            {
                // A code needs at least 8 letters or digits: "ABCD1234" is sent, while "ABC123" or
                // "ABCD-123" shows RedemptionCodeFail.
                if(IsDigitOrLetter(stringtoedit)&&stringtoedit.Length>=8)
                {
                    GUI3DPopupManager.Instance.ShowPopup("Processing");
					string url=RedeemAddress+"/ActivityCode/NormalCode.html?gname=skf&pname=com.example.skiingfred";
                    url+="&code="+stringtoedit;
                    url+="&id="+SystemInfo.deviceUniqueIdentifier;
                    Debug.Log(url);
					// Stores the request with a fresh timer (accumTime 0, lastTime now) and
					// waiting set to true, and keeps the code in redemptionCode.
					Cdkey.www=new WWW(url);
					Cdkey.waiting=true;
                    Cdkey.accumTime=0;
                    Cdkey.lastTime=Time.realtimeSinceStartup;
                    Cdkey.redemptionCode=stringtoedit;
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "RedemptionCodeFail"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                }
            }
            else
            {
                GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"), new GUI3DPopupManager.OnCloseCallback(OnClose));
            }
            
        }
        // Cleared on every close, including a valid submission, because the code has already been
        // copied into the URL and Cdkey.
        stringtoedit=string.Empty;
    }

    void OnClose(GUI3DPopupManager.PopupResult result)
    {
        stringtoedit=string.Empty;
    }

}
