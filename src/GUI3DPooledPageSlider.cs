using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items shown page by page: the items that pass CustomFilterVisibility fill the pages in the order they were added, as many
/// to a page as the page's grid holds. The pages are the slider's PageType children (more are made like the first when
/// needed); only the current page shows, and only its items hold cards from ItemsPool. Setting CurrentPage turns the page
/// (PageChangeEvent); Refresh lays the items out again (RefreshEvent).
/// </summary>
public class GUI3DPooledPageSlider<T, PageType> : GUI3DPanel where T : System.IComparable where PageType : GUI3DPooledPage<T, PageType>
{
	public delegate void OnRefreshEvent(GUI3DOnPageSliderRefresh evt);

	public delegate void OnPageChangeEvent(GUI3DOnPageChange evt);

	public event OnRefreshEvent RefreshEvent;

	public event OnPageChangeEvent PageChangeEvent;

	/// <summary>
	/// The cards of the items.
	/// </summary>
	public Pool ItemsPool;

	private class Entry
	{
		public T item;
		public object[] optionalParams;
	}

	private readonly List<Entry> items = new List<Entry>();
	private readonly List<PageType> pages = new List<PageType>();
	private readonly List<T> shown = new List<T>();
	private int currentPage;

	public int PagesCount
	{
		get { return pages.Count; }
	}

	public int CurrentPage
	{
		get { return currentPage; }
		set
		{
			int page = Mathf.Clamp(value, 0, Mathf.Max(0, pages.Count - 1));
			if (page == currentPage)
				return;
			if (currentPage < pages.Count)
				ShowPage(pages[currentPage], false);
			currentPage = page;
			if (currentPage < pages.Count)
				ShowPage(pages[currentPage], true);
			if (PageChangeEvent != null)
				PageChangeEvent(new GUI3DOnPageChange(currentPage));
		}
	}

	/// <summary>
	/// Whether an item is shown; all are, unless a slider says otherwise.
	/// </summary>
	protected virtual bool CustomFilterVisibility(T item)
	{
		return true;
	}

	public void AddItem(T item)
	{
		AddItem(item, null);
	}

	public void AddItem(T item, object[] optionalParams)
	{
		Entry e = new Entry();
		e.item = item;
		e.optionalParams = optionalParams;
		items.Add(e);
	}

	public void Clear()
	{
		foreach (PageType page in pages)
			page.Clear();
		items.Clear();
		shown.Clear();
	}

	public void Refresh()
	{
		Refresh(false);
	}

	/// <summary>
	/// Lays the items out again; with toFirstPage the slider goes back to the first page.
	/// </summary>
	public void Refresh(bool toFirstPage)
	{
		CollectPages();
		foreach (PageType page in pages)
			page.Clear();
		shown.Clear();
		foreach (Entry e in items)
		{
			if (CustomFilterVisibility(e.item))
				shown.Add(e.item);
		}
		int perPage = Mathf.Max(1, pages[0].ItemsCountPerWidth * pages[0].ItemsCountPerHeight);
		int needed = Mathf.Max(1, (shown.Count + perPage - 1) / perPage);
		while (pages.Count < needed)
			pages.Add(NewPage(pages[0]));
		while (pages.Count > needed)
		{
			PageType extra = pages[pages.Count - 1];
			pages.RemoveAt(pages.Count - 1);
			Destroy(extra.gameObject);
		}
		int index = 0;
		foreach (Entry e in items)
		{
			if (shown.Contains(e.item))
				pages[index++ / perPage].AddItem(e.item, e.optionalParams);
		}
		if (toFirstPage)
			currentPage = 0;
		currentPage = Mathf.Clamp(currentPage, 0, pages.Count - 1);
		for (int i = 0; i < pages.Count; i++)
		{
			pages[i].Id = i;
			pages[i].SetPool(ItemsPool);
			pages[i].SetPageSlider(this);
			ShowPage(pages[i], i == currentPage);
		}
		if (RefreshEvent != null)
			RefreshEvent(new GUI3DOnPageSliderRefresh(pages.Count));
	}

	private void CollectPages()
	{
		if (pages.Count > 0)
			return;
		foreach (PageType page in GetComponentsInChildren<PageType>(true))
		{
			if (page.transform.parent == transform)
				pages.Add(page);
		}
		if (pages.Count == 0)
			pages.Add(NewPage(null));
	}

	private PageType NewPage(PageType like)
	{
		GameObject go = new GameObject(like != null ? like.name : "Page");
		go.transform.parent = transform;
		go.transform.localPosition = like != null ? like.transform.localPosition : Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		PageType page = go.AddComponent<PageType>();
		if (like != null)
		{
			page.ItemsCountPerWidth = like.ItemsCountPerWidth;
			page.ItemsCountPerHeight = like.ItemsCountPerHeight;
			page.SpaceBetweenItems = like.SpaceBetweenItems;
			page.AutoAdjustScale = like.AutoAdjustScale;
		}
		return page;
	}

	private void ShowPage(PageType page, bool show)
	{
		if (!show)
			page.OnInactivePage();
		page.SetVisible(show);
		page.Refresh();
		if (show)
			page.OnActivePage();
	}

	/// <summary>
	/// The page the item is shown on, or -1.
	/// </summary>
	public int GetItemPageNumber(T item)
	{
		int perPage = pages.Count > 0 ? Mathf.Max(1, pages[0].ItemsCountPerWidth * pages[0].ItemsCountPerHeight) : 1;
		int index = shown.IndexOf(item);
		return index < 0 ? -1 : index / perPage;
	}

	/// <summary>
	/// The item's card, while its page shows.
	/// </summary>
	public GUI3DPooledPageSliderItem<T, PageType> GetItemGuiObject(T item)
	{
		int page = GetItemPageNumber(item);
		return page < 0 ? null : pages[page].GetItemGuiObject(item);
	}

	/// <summary>
	/// Pages turn by CurrentPage (the page buttons); the slider is never dragged.
	/// </summary>
	public bool IsDragging()
	{
		return false;
	}

	public bool IsFirstPage()
	{
		return currentPage <= 0;
	}

	public bool IsLastPage()
	{
		return currentPage >= pages.Count - 1;
	}
}
