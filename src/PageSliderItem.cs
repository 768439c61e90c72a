using UnityEngine;

/// <summary>
/// An item card of the non-pooled page slider: it holds its shop item and hears its own release.
/// </summary>
public class PageSliderItem : GUI3DButton
{
	public ItemInfo Item;

	protected GUI3DPageSlider PageSlider;

	protected virtual void Start()
	{
		ReleaseEvent += OnRelease;
	}

	public virtual void Create(ItemInfo item, GUI3DPageSlider pageSlider)
	{
		Item = item;
		PageSlider = pageSlider;
	}

	protected virtual void OnRelease(GUI3DOnReleaseEvent evt)
	{
	}

	public virtual void OnPurchase()
	{
	}

	public virtual void Refresh()
	{
	}
}
