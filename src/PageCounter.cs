/*
 * Draws one bullet per page of a linked ShopPageSlider and highlights the bullet of the current
 * page. Bullets are built lazily the first time Refresh finds enough pages, and after that only
 * their skins are swapped. A slider refresh event rebuilds them only when the page count has
 * changed since they were built. Refresh runs on Start, on every enable, on page changes and on
 * shop refresh events, so the highlight follows the slider from each of those sources.
 */
using UnityEngine;

/* 
 * Component for Page Counter(Dots) for ShopPageSlider. Just put it in GUI3D and link ShopPageSlider.
 * 
 */

public class PageCounter : MonoBehaviour
{
	private const string SKIN_GROUP = "Objects";
	private const string CURRENT_PAGE_SKIN = "Current_Page";
	private const string OTHER_PAGE_SKIN = "Other_Page";
	public ShopPageSlider PageSlider;
	public bool ShowWhenOnePage;
	
	/// <summary>
	/// Bullet objects in page order; null until first built, and null again after RefreshItems
	/// tears them down.
	/// </summary>
	private GUI3DObject[] pages;
	private GUI3DSkinType currentPageSkin;
	private GUI3DSkinType otherPageSkin;
	/// <summary>
	/// Page count when the bullets were last built; RefreshItems compares it with the slider to
	/// decide whether a rebuild is needed.
	/// </summary>
	private int lastPagesCount;
	public float SpaceBetweenBullets=50f;
	/// <summary>
	/// Skins are looked up here, before Start and OnEnable call Refresh, which compares bullet
	/// skins against them. The RefreshEvent subscription is made only if PageSlider is already
	/// linked at this point.
	/// </summary>
	private void Awake()
	{
		currentPageSkin = GUI3DGlobalParameters.Instance.GetSkinType(SKIN_GROUP, CURRENT_PAGE_SKIN);
		otherPageSkin = GUI3DGlobalParameters.Instance.GetSkinType(SKIN_GROUP, OTHER_PAGE_SKIN);
		if (PageSlider != null)
			PageSlider.RefreshEvent += OnRefresh;
	}

    private void Start()
    {
		Refresh();
	}
	
	/// <summary>
	/// These subscriptions are paired with OnDisable, so a disabled counter gets no page or shop
	/// updates; the immediate Refresh picks up any page change made while it was disabled.
	/// </summary>
	private void OnEnable()
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		
		if (shop != null)
			shop.AddRefreshEventListener(Refresh);
		
		if (PageSlider!=null)
			PageSlider.PageChangeEvent += OnPageChange;
		
		Refresh();
	}
	
	private void OnDisable()
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		
		if (shop != null)
			shop.RemoveRefreshEventListener(Refresh);
		
		if (PageSlider!=null)
			PageSlider.PageChangeEvent -= OnPageChange;
	}
	
	/// <summary>
	/// With ShowWhenOnePage off and a page count of one or less, nothing is built or recoloured,
	/// and any existing bullets keep their current skins.
	/// </summary>
	void Refresh()
	{
		if (PageSlider!=null)
			if (ShowWhenOnePage || PageSlider.PagesCount>1)
			{
				if (pages == null)
					CreatePagesCounter();
				if (pages != null)
				{
					for (int i = 0; i < pages.Length; i++)
					{
						if (i == PageSlider.CurrentPage)
						{
							// RefreshMaterial is called only when the skin actually differs, so
							// bullets that are already correct are not touched.
							if (pages[i].Skin != currentPageSkin)
							{
								pages[i].RefreshMaterial(currentPageSkin);
                            
							}
						}
						else
						{
                        
							if (pages[i].Skin != otherPageSkin)
							{
								pages[i].RefreshMaterial(otherPageSkin);
							}                        
						}
					}
				}
			}
	}
	
	void RefreshItems()
	{
		// If the count is unchanged, the existing bullets are kept and only recoloured by Refresh.
		if (pages!=null && lastPagesCount!=PageSlider.PagesCount)
		{
			foreach (var item in pages) 
				GameObject.Destroy(item.gameObject);
			// Clearing the array is what lets Refresh build a fresh set for the new count.
			pages=null;
		}
		Refresh();
	}
    /// <summary>
    /// Builds nothing when the slider has no pages. New bullets start with the other-page skin, and
    /// the following Refresh marks the current page.
    /// </summary>
    private void CreatePagesCounter()
    {
		if (PageSlider!=null && pages==null)
		    if (PageSlider.PagesCount>0)
		    {
			    int count=PageSlider.PagesCount;
				float x=0;
				
				lastPagesCount=PageSlider.PagesCount;
			    pages = new GUI3DObject[count];
			    // Centres the row on the local origin: with 4 pages and spacing 50, x =
			    // -(200-50)/2 = -75, giving -75, -25, 25, 75; with 3 pages, x = -floor(1.5)*50 =
			    // -50, giving -50, 0, 50.
			    if (count%2==0)
					x=-(count*SpaceBetweenBullets-(1*SpaceBetweenBullets))/2;
				else
					x=-Mathf.Floor(count/2f)*SpaceBetweenBullets;
			    for (int i = 0; i < count; i++)
			    {
	                GUI3DObject page = GUI3DFactory.CreateGUI3DObject(gameObject, SKIN_GROUP, OTHER_PAGE_SKIN);
				    Vector3 position = page.transform.localPosition;
				    position.x = x+i*SpaceBetweenBullets;
				    page.transform.localPosition = position;
				    pages[i] = page;
	            }
		    }
    }
	
	
	private void OnRefresh(GUI3DOnPageSliderRefresh evt)
	{
		RefreshItems();
	}
	private void OnPageChange(GUI3DOnPageChange evt)
	{
		Refresh();
	}
}
