/*
 * Handles redemption codes. A button click opens the "SpecialGift6Popup" popup with localized
 * redemption-code text. While the static waiting flag is set, Update polls the static WWW request
 * on real time. When the request finishes, it closes the current popup and passes the reply text
 * to GiftParser. GiftParser checks the status and the echoed code, then hands the gift list to
 * SendGift. SendGift grants items, equipment or currency using the two tables GiftInit fills in
 * Awake. A network error, a timeout or a rejected reply shows an error popup instead.
 */
using UnityEngine;
using System.Collections;
public class Cdkey : MonoBehaviour
{
    public GUI3DButton CdkeyBtn;
    /// <summary>
    /// Static, so the request state is shared by every Cdkey instance and can be set by any code;
    /// Update does nothing while it is false.
    /// </summary>
    public static bool waiting = false;
    public static float accumTime = 0;
    public static float lastTime;
    public static WWW www;
    public static string redemptionCode;
	void Awake () {
        // GiftInit fills the tables with Hashtable.Add, which throws on a key that is already
        // present, so it must run only once per set of tables.
        CdkeyBtn.ClickEvent += new GUI3DInteractiveObject.OnClickEvent(CdkeyEvent);
        GiftInit();
	}
    private void CdkeyEvent(GUI3DOnClickEvent et) {
        GUI3DPopupManager.Instance.ShowPopup("SpecialGift6Popup", GUI3DLocalization.Instance.GetText("Popups", "RedemptionCodeDescription"), GUI3DLocalization.Instance.GetText("Popups", "RedemptionCode"));        
    }
 
   
    void Update() {
        if (waiting) {
            // Real time is used, so the timeout keeps counting even when Time.timeScale is zero;
            // DelTime is the real seconds since the previous polled frame.
            float CurRealTime = Time.realtimeSinceStartup;
            float DelTime = CurRealTime - lastTime;
            lastTime = CurRealTime;
            // The waiting flag is cleared first so later frames stop polling, and the current
            // popup is closed before any result popup opens.
            if (www.isDone) {
                waiting = false;
                GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes, true);
                if (www.error == null) {
                    string str = StringUtil.ASCIIGetString(www.bytes);
                    GiftParser(str);
                } else {
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "RedemptionCodeFail"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                    
                }
                // The stored code is cleared after either outcome, so an old code cannot match a
                // later reply in GiftParser.
                redemptionCode = string.Empty;
            }
            else {
                
                // Only unfinished frames add to accumTime. With a timeout of 10 and frames of 0.5
                // s, the 21st unfinished frame reaches 10.5 s, and the wait is abandoned with the
                // same failure popup as a network error.
                accumTime += DelTime;
                if (accumTime > BlackLordInfo.Instance.timeout) {
                    waiting = false;
                    redemptionCode = string.Empty;
                    GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes, true);
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "RedemptionCodeFail"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                    
                }                  
                
            }
        }
	}
    /// <summary>
    /// The reply is pipe-separated: status, the echoed code, then the gift list. Only status "O"
    /// with a code equal to redemptionCode grants gifts; "A" shows the already-used text, and
    /// anything else shows the exchange error. For example, "O|ABC|H50,S200" with redemptionCode
    /// "ABC" calls SendGift("H50,S200").
    /// </summary>
    private void GiftParser(string str) {
        
        string[] kvs = str.Split('|');

        if (kvs.Length > 0) {
            if (kvs[0] == "O" && redemptionCode == kvs[1]) {
                SendGift(kvs[2]);
            } else {
                if (kvs[0] == "A") {
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "AlreadyUse"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                } else if (kvs[0] == "N") {
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "ExchangeErroe"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                    
                } else{
                    GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "ExchangeErroe"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
                }

            }
        }else {
            GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "ExchangeErroe"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle"));
        }
    }
    /// <summary>
    /// Filled by GiftInit: ht maps a gift key to an item id, and htName maps the same key to its
    /// display name.
    /// </summary>
    private Hashtable ht;
    private Hashtable htName;
    /// <summary>
    /// Each comma-separated token has newlines and outer spaces removed, then is matched by prefix
    /// in order. BST_, CHRT_ and EQP_ are tried before the single-letter H and S currency forms,
    /// and a token matching none is skipped. A display entry is appended to the summary for each
    /// grant.
    /// </summary>
    private void SendGift(string gifts) {

        string[] giftArray = gifts.Split(',');
        
        if (giftArray.Length > 0) {
            string str = "获得：";
            for (int i = 0; i < giftArray.Length; ++i) {
                giftArray[i] = giftArray[i].Replace("\n",string.Empty).Trim();
                if (giftArray[i].StartsWith("BST_")) {
                    // Booster keys are the first six characters and the rest is the count:
                    // "BST_SH3" gives key "BST_SH", item 200 and quantity 3.
                    int itemId = (int)ht[giftArray[i].Substring(0, 6)];
                    str = str +htName[giftArray[i].Substring(0, 6)] + "x" + giftArray[i].Substring(6) + ";";
                    MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(itemId, int.Parse(giftArray[i].Substring(6)), true);

                } else if (giftArray[i].StartsWith("CHRT_")) {
                    // Character and equipment tokens are the whole key with no count; one copy is
                    // added to the inventory and then equipped.
                    int itemId = (int)ht[giftArray[i]];
                    str = str + htName[giftArray[i]] + ";";
                    MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(itemId, true);
                    MonoBehaviorSingletonCreate<Shop>.Instance.Equip(itemId);

                } else if (giftArray[i].StartsWith("EQP_")) {
                    int itemId = (int)ht[giftArray[i]+string.Empty];
                    str = str + htName[giftArray[i]] + ";";
                    MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(itemId, true);
                    MonoBehaviorSingletonCreate<Shop>.Instance.Equip(itemId);

                } else if (giftArray[i].StartsWith("H")) {
                    str = str + "宝石" + " X" + giftArray[i].Substring(1) + ";";
                    // Currency tokens carry the amount after the letter: "H50" adds 50 to hard
                    // cash, and "S200" adds 200 to soft cash.
                    PlayerAccount.GameData.PlayerHardCash += int.Parse(giftArray[i].Substring(1));
                } else if (giftArray[i].StartsWith("S")) {
                    str = str + "金币" + " X" + giftArray[i].Substring(1) + ";";
                    PlayerAccount.GameData.PlayerSoftCash += int.Parse(giftArray[i].Substring(1));
                }
            }
            // Drops the separator appended after the last gift before the summary is shown.
            str = str.Substring(0,str.Length-1);
            GUI3DPopupManager.Instance.ShowPopup("Error", str, GUI3DLocalization.Instance.GetText("Popups", "cdksuccess"));
        }

    }

    /// <summary>
    /// Creates either table if it is missing, then adds each key with its item id and display name.
    /// Keys must match the tokens in the reply, and booster keys must stay six characters long
    /// because SendGift cuts them with Substring(0, 6).
    /// </summary>
    private void GiftInit() {
        if (ht == null) {
            ht = new Hashtable();
        }
        if (htName == null) {
            htName = new Hashtable();
        }

        ht.Add("BST_SH", 200);//圣光盾
        htName.Add("BST_SH", "圣光盾");

        ht.Add("BST_ES", 201);//获得先机
        htName.Add("BST_ES", "获得先机");
        ht.Add("BST_SS", 203);//深渊救护
        htName.Add("BST_SS","深渊救护");

        ht.Add("BST_CL", 205);//四叶草
        htName.Add("BST_CL", "四叶草");

        ht.Add("CHRT_CD", 6);
        htName.Add("CHRT_CD", "碰撞实验假人");

        ht.Add("CHRT_MD", 12);
        htName.Add("CHRT_MD", "疯狂杜德");

        ht.Add("CHRT_YY", 18);
        htName.Add("CHRT_YY", "雪人尤兰达");

        ht.Add("CHRT_FD", 8);
        htName.Add("CHRT_FD", "C-3PO");

        ht.Add("CHRT_AZ", 19);
        htName.Add("CHRT_AZ", "炼狱魔王");

        ht.Add("CHRT_PSF", 21);
        htName.Add("CHRT_PSF", "滑雪装弗雷德");

        ht.Add("EQP_YK", 4012);
        htName.Add("EQP_YK", "高分子板");

        ht.Add("EQP_RB", 4017);
        htName.Add("EQP_RB", "彩虹栈道");

        ht.Add("EQP_TB", 4015);
        htName.Add("EQP_TB", "赤色烈焰");

        ht.Add("EQP_SP", 4009);
        htName.Add("EQP_SP", "炼狱蚀骨");

        ht.Add("EQP_DS", 4010);
        htName.Add("EQP_DS", "死亡风暴");

        ht.Add("EQP_TS", 4230);
        htName.Add("EQP_TS", "屎蛋");

        ht.Add("EQP_PP", 4203);
        htName.Add("EQP_PP", "幸福螺旋桨");

        ht.Add("EQP_TE", 4231);
        htName.Add("EQP_TE", "高速公路");

        ht.Add("EQP_MAJ", 4207);
        htName.Add("EQP_MAJ", "王冠");

        ht.Add("EQP_HD", 4219);
        htName.Add("EQP_HD", "冥神哈迪斯");


        ht.Add("EQP_RDB", 4301);
        htName.Add("EQP_RDB", "红色伯爵");


        ht.Add("EQP_TT", 4305);
        htName.Add("EQP_TT", "青翠欲滴");


        ht.Add("EQP_BAR", 4304);
        htName.Add("EQP_BAR", "暗夜魅影");


        ht.Add("EQP_BT", 4501);
        htName.Add("EQP_BT", "蓝色踪迹");


        ht.Add("EQP_GW", 4503);
        htName.Add("EQP_GW", "巨人车轮");



        ht.Add("EQP_SH", 4505);
        htName.Add("EQP_SH", "雪地贪婪者");



        ht.Add("EQP_GSS", 4104);
        htName.Add("EQP_GSS", "巨型苏打水枪");



        ht.Add("EQP_CJ", 4101);
        htName.Add("EQP_CJ", "链枪喷气背包");

        ht.Add("EQP_PJ", 4102);
        htName.Add("EQP_PJ", "强力喷气背包");

        ht.Add("EQP_GM", 4401);
        htName.Add("EQP_GM", "绿色威胁");

        ht.Add("EQP_PTE", 4402);
        htName.Add("EQP_PTE", "骄傲的鹰");


    }
}
