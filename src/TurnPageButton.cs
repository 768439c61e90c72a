/*
 * Steps a ShopPageSlider one page forward or back when its GUI3DButton is released. The button is
 * hidden with CheckEvents off while the slider is dragging or already at the end in the button's
 * direction. OnEnable subscribes and forces a refresh, Update re-checks every tenth frame, and
 * OnDisable unsubscribes.
 */
using System;
using UnityEngine;

public class TurnPageButton : MonoBehaviour
{
    public enum TurnPage
    {
        Next,
        Prev,
    }
    public TurnPage Turn = TurnPage.Next;
    public ShopPageSlider PageSlider = null;

    private GUI3DButton button = null;
    private void OnEnable()
    {
        if (button == null)
        {
            button = GetComponent<GUI3DButton>();
        }
        button.ReleaseEvent += OnRelease;
        // Forced so that both properties are written even if they already hold their target
        // values, giving a known state on every enable.
        Refresh(true);
    }
    private void OnDisable()
    {
        if (button == null)
        {
            button = GetComponent<GUI3DButton>();
        }
        button.ReleaseEvent -= OnRelease;
    }
    private void OnRelease(GUI3DOnReleaseEvent evt)
    {
        if (PageSlider != null)
        {
            if (Turn == TurnPage.Next)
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
        // Polls every tenth frame, such as frames 10, 20 and 30, so a page change or the end of a
        // drag shows up within ten frames.
        if (Time.frameCount % 10 == 0)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        Refresh(false);
    }

    /// <summary>
    /// Each property is written only when it differs from its target, unless force is set. If the
    /// button, its renderer or PageSlider is null, nothing changes.
    /// </summary>
    private void Refresh(Boolean force)
    {
        if (button != null && button.renderer != null && PageSlider != null)
        {
            if (PageSlider.IsDragging())
            {
                if (button.CheckEvents || force)
                {
                    button.CheckEvents = false;
                }
                if (button.renderer.enabled || force)
                {
                    button.renderer.enabled = false;
                }
                // Bail out, the buttons get setup when ShopPageSlider is dragging done
                return;
            }
            // The direction decides which end hides the button: Next hides on the last page, Prev
            // on the first.
            if (Turn == TurnPage.Next)
            {
                if (PageSlider.IsLastPage())
                {
                    if (button.CheckEvents || force)
                    {
                        button.CheckEvents = false;
                    }
                    if (button.renderer.enabled || force)
                    {
                        button.renderer.enabled = false;
                    }
                    return;
                }
            }
            else
            {
                if (PageSlider.IsFirstPage())
                {
                    if (button.CheckEvents || force)
                    {
                        button.CheckEvents = false;
                    }
                    if (button.renderer.enabled || force)
                    {
                        button.renderer.enabled = false;
                    }
                    return;
                }
            }
            // Reached only when the slider is not dragging and not at the blocked end, so the
            // button is shown and CheckEvents is turned back on.
            if (!button.CheckEvents || force)
            {
                button.CheckEvents = true;
            }
            if (!button.renderer.enabled || force)
            {
                button.renderer.enabled = true;
            }
        }
    }
}
