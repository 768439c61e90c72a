/// <summary>
/// The card of one item on a pooled page: a pooled object that a page hands an item (Create) and tells when its page turns
/// active or inactive, and when the page's assets are to be loaded (RefreshAssets, a moment after the page turns active).
/// </summary>
public class GUI3DPooledPageSliderItem<T, PageType> : GUI3DObject where T : System.IComparable where PageType : GUI3DPooledPage<T, PageType>
{
	public T Item;

	public string Tag;

	protected object[] OptionalParams;

	protected GUI3DPooledPageSlider<T, PageType> PageSlider;

	protected override void Awake()
	{
		base.Awake();
	}

	public virtual void OnEnable()
	{
	}

	public virtual void Create(T item, object[] optionalParams, GUI3DPooledPageSlider<T, PageType> pageSlider)
	{
		Item = item;
		OptionalParams = optionalParams;
		PageSlider = pageSlider;
	}

	public virtual void ActivePage()
	{
		OnActivePage();
	}

	public virtual void InactivePage()
	{
		OnInactivePage();
	}

	public virtual void RefreshAssets()
	{
		OnRefreshAssets();
	}

	/// <summary>
	/// Shows the item again.
	/// </summary>
	public virtual void Refresh()
	{
	}

	protected virtual void OnActivePage()
	{
	}

	protected virtual void OnInactivePage()
	{
	}

	protected virtual void OnRefreshAssets()
	{
	}
}
