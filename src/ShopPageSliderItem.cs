/*
 * Shows one shop item as a pooled page-slider entry and redraws it when the shop changes. Awake
 * finds the Shop singleton and subscribes to its refresh, equip, unequip, select and unselect
 * events, and OnDestroy removes them. ActivePage and InactivePage attach and detach the button's
 * release handler.
 */
using UnityEngine;

public class ShopPageSliderItem : GUI3DPooledPageSliderItem<ItemInfo, ShopPage>
{
	public GUI3DText Name;
	public GUI3DObject Icon;
	
	public GUI3DButton Button;
	
	protected Vector3 iconPosition;
	
	protected Shop shop;
	
	/// <summary>
	/// Tracks whether OnRelease is attached, so repeated ActivePage or InactivePage calls neither
	/// add it twice nor remove it when absent.
	/// </summary>
	private bool isActive = false;
	
	protected override void Awake()
	{
		base.Awake();
		
		if (shop == null)
			shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		
		if (shop != null)
		{
			shop.AddRefreshEventListener(Refresh);
			shop.AddEquipEventListener(OnEquip);
			shop.AddUnequipEventListener(OnUnequip);
			
			shop.AddSelectEventListener(OnSelect);
			shop.AddUnselectEventListener(OnUnselect);
		}
		
		iconPosition = Icon.transform.localPosition;
	}
	
	public override void Create(ItemInfo item, object[] optionalParams, GUI3DPooledPageSlider<ItemInfo, ShopPage> pageSlider)
	{
		base.Create(item, optionalParams, pageSlider);
		Tag = item.Tag;
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	private void OnDisable()
	{
	}

	private void OnDestroy()
	{
		if (shop != null)
		{
			// Removes the five listeners added in Awake, so the shop stops calling into a
			// destroyed item.
			shop.RemoveRefreshEventListener(Refresh);
			shop.RemoveEquipEventListener(OnEquip);
			shop.RemoveUnequipEventListener(OnUnequip);
			
			shop.RemoveSelectEventListener(OnSelect);
			shop.RemoveUnselectEventListener(OnUnselect);
		}
	}

	public override void ActivePage()
	{
		base.ActivePage();
		if (Button != null && !isActive)
			Button.ReleaseEvent += OnRelease;
		
		isActive = true;
	}
	
	public override void InactivePage()
	{
		base.InactivePage();
		if (Button != null && isActive)
			Button.ReleaseEvent -= OnRelease;
		
		isActive = false;
	}
	
	protected virtual void OnRelease(GUI3DOnReleaseEvent evt)
	{
	}

	public virtual void OnEquip(ItemInfo item)
	{
		// Shop events reach every item, and only the item with the matching Id refreshes.
		if (item.Id == Item.Id)
			Refresh();
	}
	
	public virtual void OnUnequip(ItemInfo item, bool equipNext)
	{
		if (item.Id == Item.Id)
			Refresh();
	}
	
	public virtual void OnSelect(ItemInfo item)
	{
		if (item.Id == Item.Id)
			Refresh();
	}
	public virtual void OnUnselect(ItemInfo item)
	{
		if (item.Id == Item.Id)
			Refresh();
	}
}
