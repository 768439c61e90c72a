/// <summary>
/// The items a shop tab offers: the shop's items of a Type and Tag (an empty one matches any). On the tab, it hands them
/// to the tab's page slider (PageSlider), and lays the slider out again when the tab shows and whenever the shop's items
/// change.
/// </summary>
public class AvailableItems : UnityEngine.MonoBehaviour
{
	public string Type;
	public string Tag;
	public ShopPageSlider PageSlider;

	private bool filled;

	private void Start()
	{
		if (PageSlider == null)
		{
			return;
		}
		foreach (ItemInfo item in MonoBehaviorSingletonCreate<Shop>.Instance.GetItems(Type, Tag))
		{
			PageSlider.AddItem(item);
		}
		filled = true;
		PageSlider.Refresh(true);
		MonoBehaviorSingletonCreate<Shop>.Instance.AddRefreshEventListener(OnShopRefresh);
	}

	private void OnEnable()
	{
		if (filled)
		{
			PageSlider.Refresh();
		}
	}

	private void OnDestroy()
	{
		if (filled && MonoBehaviorSingletonCreate<Shop>.IsInitialized())
		{
			MonoBehaviorSingletonCreate<Shop>.Instance.RemoveRefreshEventListener(OnShopRefresh);
		}
	}

	private void OnShopRefresh()
	{
		PageSlider.Refresh();
	}
}
