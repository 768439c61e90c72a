/*
 * Drives a preferences panel. On enable it loads the current character's HD icon and writes the
 * owned counts of three consumables (ids 200, 203, 201) into their labels, and every frame it
 * shows the shop's coin and score bonuses as percentages. Each of three buttons buys one of those
 * consumables through ButtonEvent, paying with hard cash when the player has enough and otherwise
 * starting a shop purchase of item 2004 behind a processing popup. On disable it frees volatile
 * textures of four icons and clears their skins. Awake wires the button clicks, so the three
 * button fields must be set.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    private const string HDEmptyScarfSkinGroup = "ScarfsHDIcons";
    private const string EmptyScarfSkinGroup = "Scarfs";
    private const string EmptyScarfSkinName = "NoScarfs";
    private const string HDEmptyScarfSkinName = "NoScarf";
    private const string HDEmptyHatSkinGroup = "HatsHDIcons";
    private const string EmptyHatSkinGroup = "Hats";
    private const string HDEmptyHatSkinName = "Nohats";
    private const string EmptyHatSkinName = "NoHats";

    public GUI3DObject AvatarIcon;

    public GUI3DText CoinAddValue;
    public GUI3DText ScoreAddValue;

    public GUI3DObject SnowboardIcon;
    public GUI3DObject HatIcon;
    public GUI3DObject ScarfIcon;

    public GUI3DButton ShieldButton;
    public GUI3DButton HeadStartButton;
    public GUI3DButton FallSaveButton;

    public GUI3DText Count_Shield;
    public GUI3DText Count_FallSave;
    public GUI3DText Count_EarlyStar;

    /// <summary>
    /// Loads the HD material for an item's icon, passing the normal skin alongside it, then applies
    /// the HD skin; a null item or icon does nothing.
    /// </summary>
    private void LoadIcon(ItemInfo gear, GUI3DObject icon)
    {
        if (gear != null)
        {
            if (icon != null)
            {
                icon.ObjectSize = Vector2.zero;
                GUI3DSkinType hdSkinType = GUI3DGlobalParameters.Instance.GetSkinType(gear.HdPictureGroup, gear.HdPictureName);
                GUI3DSkinType skinType = GUI3DGlobalParameters.Instance.GetSkinType(gear.PictureGroup, gear.PictureName);
                GUI3DGlobalParameters.Instance.LoadHDMaterial(hdSkinType, skinType, false);
                icon.RefreshMaterial(hdSkinType);
                icon.RefreshUV();
            }
        }
    }

    void Awake()
    {
        // Subscribed in Awake and never removed, so the handlers stay attached as long as this
        // component exists.
        ShieldButton.ClickEvent += new GUI3DInteractiveObject.OnClickEvent(ShieldEvent);
        FallSaveButton.ClickEvent += new GUI3DInteractiveObject.OnClickEvent(FallSaveEvent);
        HeadStartButton.ClickEvent += new GUI3DInteractiveObject.OnClickEvent(HeadStartEvent);
    }
    void ShieldEvent(GUI3DOnClickEvent et)
    {
        // The description string is shown as the popup text.
        ButtonEvent(200, "获得一个圣光盾");
    }
    void FallSaveEvent(GUI3DOnClickEvent et)
    {
        ButtonEvent(203, "获得一个深渊救护");
    }
    void HeadStartEvent(GUI3DOnClickEvent et)
    {
        ButtonEvent(201, "获得一个获得先机");
    }

    /// <summary>
    /// Example: with 500 hard cash and an OrigPrice of 300, the popup shows, cash drops to 200, one
    /// item is added to inventory and the counts refresh. With 200 cash, the shop purchase path is
    /// taken instead.
    /// </summary>
    void ButtonEvent(int itemId,string description)
    {
        // An unknown item id only logs and returns.
        ItemInfo consume = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(itemId);
        if(consume ==null)
        {
            Debug.Log("item is null: id - " + itemId);
            return;
        }
        if (PlayerAccount.GameData.PlayerHardCash >= consume.OrigPrice)
        {
            ItemInfo info = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(itemId);
            GUI3DSkinType skinType2 = GUI3DSkinType.None;
            // The item is handed to the popup as its extra parameter.
            object[] additionalParams = new object[] { info };
            // The HD icon is used only when the quality setting has HD icons and both the HD group
            // and name are non-empty; otherwise the normal picture is used.
            if (QualityManager.HasHDIcons() && (((info.HdPictureGroup != null) && (info.HdPictureGroup != string.Empty)) && ((info.HdPictureName != null) && (info.HdPictureName != string.Empty))))
            {
                skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(info.HdPictureGroup, info.HdPictureName);
                GUI3DSkinType type = GUI3DGlobalParameters.Instance.GetSkinType(info.PictureGroup, info.PictureName);
                GUI3DGlobalParameters.Instance.LoadHDMaterial(skinType2, type, true);
            }
            else
            {
                skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(info.PictureGroup, info.PictureName);
            }
            // The popup is not waited on; the cash is taken and the item added right after it
            // opens.
            GUI3DPopupManager.Instance.ShowPopup("BuyItem2", description, info.Name, skinType2, true, additionalParams);
            
            PlayerAccount.GameData.PlayerHardCash -= consume.OrigPrice;
            MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(itemId, 1, true);
            Refresh();

            // Reports the buy to Umeng analytics with the item's analytics id, a count of 1 and
            // its price.
            Umeng.GA.Buy(consume.UmengId, 1, consume.OrigPrice);
        }
        else
        {
            GUI3DPopupManager.Instance.ShowPopup("Processing");
            // The purchase is for item 2004; OnPurchase closes the processing popup when the shop
            // answers.
            MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2004, new ShopBase<Shop>.OnPurchase(this.OnPurchase));
        }
    }

    private void OnPurchase(ShopBase<Shop>.PurchaseResult res, string error)
    {
            // Closes with Yes for every result; res and error are not read.
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
    }

    private void LoadIconMissing(GUI3DObject icon, string hdPicGroup,string hdPicName, string picGroup,string picName)
    {
            if (icon != null)
            {
                    icon.ObjectSize = Vector2.zero;
                    GUI3DSkinType hdSkinType = GUI3DGlobalParameters.Instance.GetSkinType(hdPicGroup, hdPicName);
                    GUI3DSkinType skinType = GUI3DGlobalParameters.Instance.GetSkinType(picGroup, picName);
                    GUI3DGlobalParameters.Instance.LoadHDMaterial(hdSkinType, skinType, false);
                    icon.RefreshMaterial(hdSkinType);
                    icon.RefreshUV();
            }
    }
    /// <summary>
    /// Redraws the three consumable counts after a hard-cash buy; each label is filled only when it
    /// is assigned.
    /// </summary>
    void Refresh()
    {
        if (Count_Shield != null)
        {
            ItemInfo shield = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(200);//护盾ID=200
            Count_Shield.Text = shield.Count.ToString();
        }
        if (Count_FallSave != null)
        {
            ItemInfo fallsafe = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(203);//深渊救护ID=203
            Count_FallSave.Text = fallsafe.Count.ToString();
        }
        if (Count_EarlyStar != null)
        {
            ItemInfo head = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(201);//获得先机ID=201
            Count_EarlyStar.Text = head.Count.ToString();
        }
    }

    private void OnEnable()
    {
            // Only the character icon is loaded here, on every enable.
            LoadIcon(MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentCharacter(), AvatarIcon);

        // Same count update as Refresh, written inline.
        if (Count_Shield != null)
        {
            ItemInfo shield = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(200);//护盾ID=200
            Count_Shield.Text = shield.Count.ToString();
        }
        if (Count_FallSave != null)
        {
            ItemInfo fallsafe = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(203);//深渊救护ID=203
            Count_FallSave.Text = fallsafe.Count.ToString();
        }
        if (Count_EarlyStar != null)
        {
            ItemInfo head = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(201);//获得先机ID=201
            Count_EarlyStar.Text = head.Count.ToString();
        }
    }

    private void OnDisable()
    {
        // For each icon, a volatile skin's texture is released before the skin is reset to None,
        // while the skin is still known.
        if (ScarfIcon != null)
        {
            GUI3DSkin skin = GUI3DGlobalParameters.Instance.GetSkin(ScarfIcon.Skin);
            if ((skin != null) && skin.IsVolatile)
            {
                GUI3DGlobalParameters.Instance.ClearVolatileTexture(skin);
            }
            ScarfIcon.Skin = GUI3DSkinType.None;
        }
        if (HatIcon != null)
        {
            GUI3DSkin skin2 = GUI3DGlobalParameters.Instance.GetSkin(HatIcon.Skin);
            if ((skin2 != null) && skin2.IsVolatile)
            {
                GUI3DGlobalParameters.Instance.ClearVolatileTexture(skin2);
            }
            HatIcon.Skin = GUI3DSkinType.None;
        }
        if (SnowboardIcon != null)
        {
            GUI3DSkin skin3 = GUI3DGlobalParameters.Instance.GetSkin(SnowboardIcon.Skin);
            if ((skin3 != null) && skin3.IsVolatile)
            {
                GUI3DGlobalParameters.Instance.ClearVolatileTexture(skin3);
            }
            SnowboardIcon.Skin = GUI3DSkinType.None;
        }
        if (AvatarIcon != null)
        {
            GUI3DSkin skin4 = GUI3DGlobalParameters.Instance.GetSkin(AvatarIcon.Skin);
            if ((skin4 != null) && skin4.IsVolatile)
            {
                GUI3DGlobalParameters.Instance.ClearVolatileTexture(skin4);
            }
            AvatarIcon.Skin = GUI3DSkinType.None;
        }
        
    }

    void Update()
    {
        //显示获得金币加成
        float coinAdd = MonoBehaviorSingletonCreate<Shop>.Instance.GetSoftCashAddition();
        // Example: an addition of 0.25 shows as +25%. Unlike the count labels, these two labels
        // are used without a null check.
        float temp1 = coinAdd * 100;
        CoinAddValue.Text = string.Intern("+" + temp1 + "%");

        //显示得分加成
        float highscoreAdd = MonoBehaviorSingletonCreate<Shop>.Instance.GetHatPointsAddition();
        float temp2 = highscoreAdd * 100;
        ScoreAddValue.Text = string.Intern("+" + temp2 + "%");
    }
}
