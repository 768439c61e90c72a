/*
 * The game's concrete shop on top of ShopBase. OnInit loads settings, loads the locale's item
 * definitions, hooks purchase feedback, and then restores the saved equipment and world selection.
 * The current-gear getters return the equipped item per slot, and most of them equip a default on
 * demand, so reading can change equipment. The addition getters turn equipped item stats into
 * gameplay values, and integer multipliers default to 1. Transactions grant a fixed gift set plus
 * an optional character, and a successful sync refreshes items.
 */
using System;
using UnityEngine;

using Be.Telvaza.iNAPP;
using FallingBrick;

public class Shop : ShopBase<Shop>
{
	public const int SHIELD_ID = 200;
	public const int WARP_ID = 105;
	public const int SNOWBALL_FUEL_ID = 103;
	public const int JETPACK_FUEL_ID = 101;
	public const int SNOWMOBILE_FUEL_ID=104;
	public const int MAGNET_ID = 106;
	public const int TREASURE_ID = 107;
	public const int LUCK_ID = 108;
	public const int STOMP_ID = 109;
	public const int EARLY_START_ID = 201;
	public const int Snow_Ball_ID = 202;
	public const int SAFETY_SPRING_ID = 203;
	public const int CLOVER_ID = 205;
	public const int SKIP_ID = 206;
	public const int SKULLY_MULTIPLIER = 110;
	public const int DARK_TUNELS = 5001;
    public const int CUSTOM_SKULLIES_ID = 2500;
    public const int CUSTOM_BUCKS_ID = 2501;
	
	public const int SKIP_MISSION_EASY = 206;
	public const int SKIP_MISSION_NORMAL = 207;
	public const int SKIP_MISSION_HARD = 208;
	public const int SKIP_MISSION_NIGHTMARE = 209;
	public const int SKIP_MISSION_THIS = 210;
	
	public const int GEMS_B1= 2000;
	public const int GEMS_B2 = 2001;
	public const int GEMS_B3 = 2002;
	public const int GEMS_B4 = 2003;
	public const int GEMS_B5 = 2004;
	public const int GEMS_B6 = 2005;
	public const int SKULLIES_SK1 = 2008;
	public const int SKULLIES_SK2 = 2009;
	public const int SKULLIES_SK3 = 2010;
	public const int SKULLIES_SK4 = 2011;
	public const int SKULLIES_SK5 = 2012;
	public const int SG_AVATAR = 21;
	public const int SG_SNOWBOARD = 4010;
	public const int SG_SCARF = 4304;
	public const int SG_HAT = 4231;

    public const int SPECIAL_GIFT_1 = 2020;
    public const int SPECIAL_GIFT_2 = 2021;
    public const int SPECIAL_GIFT_3 = 2022;
    public const int SPECIAL_GIFT_4 = 2023;
    public const int SPECIAL_GIFT_5 = 2024;
    
	public const int SG5_SNOWBOARD = 4017;
	public const int SG2_BlueSnowmobile = 4501;
	public const int SG2_PowerJetpack = 4102;
	public const int SG2_GreenAirMount = 4401;

	
    /// <summary>
    /// Of these keys, only PublicKeyAndroid is passed on by InitSolnoLioInApp here.
    /// </summary>
    public string PublicKeyIOS = string.Empty;
    public string PublicKeyAndroid = string.Empty;
    public string PublicKeyWP8 = string.Empty;
    public string PublicKeyKindle = string.Empty;

	public int DefaultAvatarId = 1;
	public int DefaultSnowboardId = 4000;
    public int DefaultJetpackId = 4100;
    public int DefaultAirMountId = 4400;
    public int DefaultSnowmobileId = 4500;
	public int DefaultScarfId = 4300;
	/// <summary>
	/// -1 means no default hat is equipped.
	/// </summary>
	public int DefaultHatId = -1;
	
	ConfigParams config;

    /// <summary>
    /// Minimum seconds between two purchase sounds.
    /// </summary>
    private const float SndTimer = 0.5f;
    private float lastPrchSoundTime;

    /// <summary>
    /// The sync listener is attached only if the sync manager is available when Start runs; it is
    /// not attached later.
    /// </summary>
    void Start()
    {
        InitSolnoLioInApp();
        if ( MonoBehaviorSingleton<GD_SyncManager>.IsAvailable() )
        {
            MonoBehaviorSingleton<GD_SyncManager>.Instance.SyncEvent += OnSync;
        }
    }
	
	public void InitSolnoLioInApp()
    {
        InitSolnoLioInApp( PublicKeyAndroid );
	}
	
	public void Init()
	{
		Initialize();
	}
	
	/// <summary>
	/// Settings are loaded before the locale is read into the definition paths. All items are added
	/// before LoadCurrentEquipment and LoadCurrentSelect, which look items up by id.
	/// </summary>
	protected override void OnInit()
	{
        
        config = ConfigParams.Instance;
		config.LoadSettings();
		AddItems<ItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/charactertypes");
		AddItems<AvatarInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/characters");
		AddItems<ItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/geartypes");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/hats");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/airmounts");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/jetpacks");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/scarfs");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/snowboards");
        AddItems<GearInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/snowmobiles");
		AddItems<ItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/upgrades");
		AddItems<ItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/boosts");
		AddItems<ItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/worlds");
		AddItems<MarketItemInfo>("Shop/Def/" + ConfigParams.Instance.locale + "/bucks");
		
		PurchaseSuccessEvent += OnPurchaseItem;
		
		LoadCurrentEquipment();
		LoadCurrentSelect();
	}
	
	/// <summary>
	/// Runs the base check first; only items that pass it get the tag and region rules below.
	/// </summary>
	protected override bool IsItemAvailable(ItemInfo item)
	{
		if (!base.IsItemAvailable(item))
			return false;
		if (item is MarketItemInfo)
		{
			if (((MarketItemInfo)item).Tag == "Twitter")
			{
				// Counts whole calendar days. With Days = 1, a last date of yesterday gives 1,
				// which is not below 1, so the item is available.
				int days = (DateTime.Now.Date - PlayerAccount.GameData.LastTwitterDate).Days;

				if (days < ((MarketItemInfo)item).Days || !SolnoLioSocial.Instance.IsSocialApiAvailable())
                {
					return false;
                }
			}
			else if (((MarketItemInfo)item).Tag == "Facebook")
			{
				// Facebook-tagged market items are never available here.
				return false;
			}
		}
        if ( item.DisableForChina )
        {
            return false;
        }
        return true;
	}
	
	public bool CanPurchaseItem(int id)
	{
		ItemInfo item = GetItem(id);
		
		if (item != null)
			return CanPurchaseItem(item);
		return false;
	}
	
	/// <summary>
	/// Compares the price from GetItemPrice with hard or soft cash depending on item.HardCash; a
	/// player with exactly the price can buy.
	/// </summary>
	public bool CanPurchaseItem(ItemInfo item)
	{
		int price = GetItemPrice(item);
		
		if (item.HardCash)
			return PlayerAccount.GameData.PlayerHardCash >= price;
		else
			return PlayerAccount.GameData.PlayerSoftCash >= price;
	}
	
	/// <summary>
	/// Restores each slot from the saved equipment, falling back to that slot's default id. Hat and
	/// scarf fall back only when sessionsCount is at most 1 and the default is not -1, so later
	/// sessions leave them empty. Missing default items are skipped.
	/// </summary>
	void LoadCurrentEquipment()
	{
		ItemInfo item = null;
		
		item = LoadCurrentEquip("Character");
		if (item != null)
			Equip(item);
		else
		{
			item = GetItem(DefaultAvatarId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("Snowboard");
		if (item != null)
			Equip(item);
		else
		{
			item = GetItem(DefaultSnowboardId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("Hat");
		if (item != null)
			Equip(item);
		else if (ConfigParams.Instance.sessionsCount <= 1 && DefaultHatId != -1)
		{
			item = GetItem(DefaultHatId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("Scarf");
		if (item != null)
			Equip(item);
		else if (ConfigParams.Instance.sessionsCount <= 1 && DefaultScarfId != -1)
		{
			item = GetItem(DefaultScarfId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("Jetpack");
		if (item != null)
			Equip(item);
		else
		{
			item = GetItem(DefaultJetpackId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("AirMount");
		if (item != null)
			Equip(item);
		else
		{
			item = GetItem(DefaultAirMountId);
			if (item != null)
				Equip(item);
		}
		
		item = LoadCurrentEquip("Snowmobile");
		if (item != null)
			Equip(item);
		else
		{
			item = GetItem(DefaultSnowmobileId);
			if (item != null)
				Equip(item);
		}
	}

    /// <summary>
    /// Unlike most other slot getters, hat and scarf return null when empty and equip no default.
    /// </summary>
    public GearInfo GetCurrentHat()
    {
        if (equippedItems.ContainsKey("Hat"))
            return (GearInfo)equippedItems["Hat"];

		return null;
    }
	
	/// <summary>
	/// Equips the default snowboard when none is equipped, so this getter can change equipment. It
	/// returns null if the default id is unknown or is not a GearInfo.
	/// </summary>
	public GearInfo GetCurrentSnowboard()
	{
		if (equippedItems.ContainsKey("Snowboard"))
		{
			return (GearInfo)equippedItems["Snowboard"];
		}
		else
		{
			ItemInfo item = GetItem(DefaultSnowboardId);
			if (item != null)
				Equip(item);
			return item as GearInfo;
		}
	}
	
	public AvatarInfo GetCurrentCharacter()
	{
		if (equippedItems.ContainsKey("Character"))
			return (AvatarInfo)equippedItems["Character"];
		else
		{
			ItemInfo item = GetItem(DefaultAvatarId);
			if (item != null)
				Equip(item);
			return item as AvatarInfo;
		}
	}
	
    public GearInfo GetCurrentScarf()
    {
        if (equippedItems.ContainsKey("Scarf"))
            return (GearInfo)equippedItems["Scarf"];

		return null;
    }

    public GearInfo GetCurrentJetpack()
    {
        if (equippedItems.ContainsKey("Jetpack"))
            return (GearInfo)equippedItems["Jetpack"];
		else
		{
			ItemInfo item = GetItem(DefaultJetpackId);
			if (item != null)
				Equip(item);
			return item as GearInfo;
		}
    }

    public GearInfo GetCurrentAirMount()
    {
        if( equippedItems.ContainsKey( "AirMount" ) )
        {
            return (GearInfo)equippedItems["AirMount"];
		}
		else
		{
			ItemInfo item = GetItem(DefaultAirMountId);
			if (item != null)
				Equip(item);
			return item as GearInfo;
		}
    }
	
	public GearInfo GetCurrentSnowmobile()
	{
		if (equippedItems.ContainsKey("Snowmobile"))
			return (GearInfo)equippedItems["Snowmobile"];
		else
		{
			ItemInfo item = GetItem(DefaultSnowmobileId);
			if (item != null)
				Equip(item);
			return item as GearInfo;
		}
	}

	public float GetSoftCashAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentCharacter();
		if (item != null)
		{
			retValue = item.SoftcashAddition;
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Sums the snowmobile's Multiplier and maps 0 to 1, so it works as a neutral multiplier: no
	/// snowmobile or Multiplier 0 gives 1, and Multiplier 3 gives 3.
	/// </summary>
	public int GetSnowmobileAddition()
	{
		int retValue = 0;
		ItemInfo item = GetCurrentSnowmobile();
		if (item != null)
		{
			retValue += item.Multiplier;
		}
		
		
		return retValue == 0 ? 1 : retValue;
	}
	
	/// <summary>
	/// Reads the equipped snowboard's SoftcashAddition; 0 when nothing can be equipped.
	/// </summary>
	public float GetSpeedAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentSnowboard();
		if (item != null)
		{
			retValue = item.SoftcashAddition;
		}
		
		
		return retValue;
	}
	
	public float GetWarpTimeAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentSnowboard();
		if (item != null)
		{
			retValue = item.AddWarpTime;
		}
		
		return retValue;
	}
	
	public float GetScarfAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentScarf();
		if (item != null)
		{
			retValue = item.SoftcashAddition;
		}
		
		return retValue;
	}
	
	public float GetHatPointsAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentHat();
		if (item != null)
		{
			retValue = item.SoftcashAddition;
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Uses the snowboard's Multiplier, with 0 mapped to 1 as in GetSnowmobileAddition.
	/// </summary>
	public int GetReaperTimeAddition()
	{
		int retValue = 0;
		ItemInfo item = GetCurrentSnowboard();
		if (item != null)
		{
			retValue += item.Multiplier;
		}
		
		return retValue == 0 ? 1 : retValue;
	}
	
	public float GetJetpackFuelAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentJetpack();
		if (item != null)
		{
			retValue += item.SoftcashAddition;
		}
		
		return retValue;
	}
	
	public int GetCharacterAddition()
	{
		int retValue = 0;
		ItemInfo item = GetCurrentCharacter();
		if (item != null)
		{
			retValue += item.Multiplier;
		}
		
		return retValue == 0 ? 1 : retValue;
	}
	
	public bool IsCharacterHasSkill()
	{
		bool retValue = false;
		ItemInfo item = GetCurrentCharacter();
		if (item != null)
		{
			retValue = item.HasSkill;
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Reads SoftcashAddition from the equipped air mount.
	/// </summary>
	public float GetBirdFuelAddition()
	{
		float retValue = 0f;
		ItemInfo item = GetCurrentAirMount();
		if (item != null)
		{
			retValue += item.SoftcashAddition;
		}
		
		return retValue;
	}
	
	public void SelectCharacter(int id)
	{
		ItemInfo item = GetItem(id);
		if (item != null)
			SelectCharacter(item);
	}
	
	public void SelectCharacter(ItemInfo item)
	{
		Equip(item);
	}
	
	/// <summary>
	/// Restores the saved World selection, or else selects item 5000 if it exists.
	/// </summary>
	void LoadCurrentSelect()
	{
		ItemInfo item = LoadCurrentSelect("World");
		if (item != null)
			Select(item);
		else
		{
			item = GetItem(5000);
			if (item != null)
				Select(item);
		}
	}
	
	/// <summary>
	/// Selects item 5000 on demand when no world is selected; returns null only if that item is
	/// missing.
	/// </summary>
	public ItemInfo GetCurrentWorld()
	{
		if (selectedItems.ContainsKey("World"))
			return selectedItems["World"];
		else
		{
			ItemInfo item = GetItem(5000);
			if (item != null)
			{
				Select(item);
				return item;
			}
		}
		return null;
	}

    /// <summary>
    /// The sound is throttled: after a sound at t = 10.0, a purchase at 10.3 is silent and one at
    /// 10.6 plays. The in-game sound list takes priority over the menu list. The mission event is
    /// sent only when isPurchase is true.
    /// </summary>
    private void OnPurchaseItem( ItemInfo item, bool isPurchase )
    {
        if ( MonoBehaviorSingleton<SoundManager>.Instance != null && ( Time.time - lastPrchSoundTime ) >= SndTimer )
        {
            lastPrchSoundTime = Time.time;
            if ( MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive( "SoundListInGame" ) )
            {
                MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdInGame>( SndIdInGame.SND_PURCHASE );
            }
            else if ( MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive( "SoundListMenu" ) )
            {
                MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdMenu>( SndIdMenu.SND_MENU_PURCHASE );
            }
        }
        
        if (isPurchase)
            MissionEventFactory.DispatchShopItemEvent("shopitembought", item);
    }

    protected override void OnConsumeItem( ItemInfo item ) 
    {
        MissionEventFactory.DispatchShopItemEvent("shopitemconsumed", item);

    }
    
    

    /// <summary>
    /// Every transaction, whatever its id, first grants and equips the gift avatar, snowboard,
    /// scarf and hat, and also grants SPECIAL_GIFT_2. The switch then adds one extra character for
    /// five recognised product ids; any other id gets only the gift set.
    /// </summary>
    protected override void OnTransaction( string itemId, string receipt, int quantity ) 
    {
        Debug.Log("OnRestoreSuccess");
		AddItemToInventory(SPECIAL_GIFT_2, true);
		AddItemToInventory(SG_AVATAR, true);
		AddItemToInventory(SG_SNOWBOARD, true);
		AddItemToInventory(SG_SCARF, true);
		AddItemToInventory(SG_HAT, true);
		Equip(SG_AVATAR);
		Equip(SG_SNOWBOARD);
		Equip(SG_SCARF);
		Equip(SG_HAT);
		switch (itemId)
		{
			case "com.telvenia.fallingfred.guestchar4":
				AddItemToInventory(4, true);
				break;
			case "com.telvenia.fallingfred.guestchar5":
				AddItemToInventory(5, true);
				break;
			case "com.telvenia.fallingfred.guestchar6":
				AddItemToInventory(6, true);
				break;
			case "com.telvenia.fallingfred.guestchar2":
				AddItemToInventory(2, true);
				break;
			case "com.telvenia.fallingfred.guestchar7":
				AddItemToInventory(7, true);
				break;
		}
    }

    /// <summary>
    /// Only a successful sync refreshes items.
    /// </summary>
    private void OnSync( bool result )
    {
        if ( result )
        {
            RefreshItems();
        }
    }
}
