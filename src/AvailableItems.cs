using UnityEngine;

/// <summary>
/// The items a shop tab offers: the shop's items of a Type and Tag (an empty one matches any). On the tab, it hands them
/// to the page slider in the tab, and lays the slider out again whenever the shop's items change.
/// </summary>
public class AvailableItems : MonoBehaviour
{
	public string Type;
	public string Tag;

	private ShopPageSlider slider;

	private void Start()
	{
		ShopPageSlider[] sliders = GetComponentsInChildren<ShopPageSlider>(true);
		if (sliders.Length == 0)
		{
			return;
		}
		slider = sliders[0];
		foreach (ItemInfo item in MonoBehaviorSingletonCreate<Shop>.Instance.GetItems(Type, Tag))
		{
			slider.AddItem(item);
		}
		slider.Refresh(true);
		MonoBehaviorSingletonCreate<Shop>.Instance.AddRefreshEventListener(OnShopRefresh);
	}

	private void OnDestroy()
	{
		if (slider != null && MonoBehaviorSingletonCreate<Shop>.IsInitialized())
		{
			MonoBehaviorSingletonCreate<Shop>.Instance.RemoveRefreshEventListener(OnShopRefresh);
		}
	}

	private void OnShopRefresh()
	{
		slider.Refresh();
	}
}
