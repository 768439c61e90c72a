/*
 * Next or previous page button for a leaderboard page slider. Releasing it clears the slider's
 * queue and steps CurrentPage by one. Every frame, Refresh hides and disables the button while the
 * slider is dragged, and also when it already shows the last page for Next or the first page for
 * Prev. OnEnable and OnDisable add and remove the release handler, and OnEnable forces one full
 * refresh.
 */
using UnityEngine;

public class LeaderboardPageButton : MonoBehaviour
{
	public enum TurnPage
	{
		Next,
		Prev
	}
	
	public TurnPage Turn;
	public LeaderboardPageSlider PageSlider;
	
	private GUI3DButton button;
	
	private void OnEnable()
	{
		if(button == null) button = GetComponent<GUI3DButton>();
		
		button.ReleaseEvent += OnRelease;
		
		Refresh(true);
	}
	
	private void OnDisable()
	{
		if(button == null) button = GetComponent<GUI3DButton>();
 
        button.ReleaseEvent -= OnRelease;
	}
	
	private void OnRelease(GUI3DOnReleaseEvent evt)
	{
		if(PageSlider != null)
		{
			PageSlider.ClearQueue();
			if(Turn == TurnPage.Next)
			{
				PageSlider.CurrentPage++;
			}
			else
			{
				PageSlider.CurrentPage--;
			}
		}
	}
	
	private void Update()
	{
		Refresh();
	}
	
	public void Refresh()
	{
		Refresh(false);
	}
	
	/// <summary>
	/// Each flag is written only when it differs from the wanted value, unless force is set, which
	/// writes both regardless. Nothing happens while the button, its renderer or the slider is
	/// missing.
	/// </summary>
	public void Refresh(bool force)
	{
		if(button != null && button.renderer != null && PageSlider != null)
		{
			// While dragging, both directions are hidden and ignore input.
			if(PageSlider.IsDragging())
			{
				if(button.CheckEvents || force)
				{
					button.CheckEvents = false;
				}
				
				if(button.renderer.enabled || force)
				{
					button.renderer.enabled = false;
				}
			}
			else
			{
				if(Turn == TurnPage.Next)
				{
					if(PageSlider.IsLastPage())
					{
						if(button.CheckEvents || force)
						{
							button.CheckEvents = false;
						}
						
						if(button.renderer.enabled || force)
						{
							button.renderer.enabled = false;
						}
					}
					else
					{
						if(!button.CheckEvents || force)
						{
							button.CheckEvents = true;
						}
						
						if(!button.renderer.enabled || force)
						{
							button.renderer.enabled = true;
						}
					}
				}
				else
				{
					if(PageSlider.IsFirstPage())
					{
						if(button.CheckEvents || force)
						{
							button.CheckEvents = false;
						}
						
						if(button.renderer.enabled || force)
						{
							button.renderer.enabled = false;
						}
					}
					else
					{
						if(!button.CheckEvents || force)
						{
							button.CheckEvents = true;
						}
						
						if(!button.renderer.enabled || force)
						{
							button.renderer.enabled = true;
						}
					}	
				}
			}
		}
	}
}
