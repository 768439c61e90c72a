/*
 * Holds a page of items for a pooled slider and pairs each item with a pooled game object only
 * while the page is visible. AddItem stores plain item data, and Refresh then takes objects from
 * the pool given to SetPool, parents them to the page, registers them with the panel and lays them
 * out in a centered grid. When the page is hidden, Refresh returns the objects to the pool and
 * unregisters them, and Clear does the same and also drops the data. OnActivePage starts a
 * countdown that Update runs while no popup is open, then RefreshAssets is called on each item;
 * OnInactivePage cancels the countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI3DPooledPage<T, PageType> : GUI3DObject where T : System.IComparable where PageType : GUI3DPooledPage<T, PageType>
{
    /// <summary>
    /// Seconds that Update counts down after OnActivePage before calling RefreshAssets. The
    /// countdown pauses while a popup is open.
    /// </summary>
    public const float TimerToActivate = 0.5f;

    public int Id;
    private GUI3DPooledPageSlider<T, PageType> pageSlider;

    public Vector2 SpaceBetweenItems = new Vector2(5.0f, 0.0f);
    public int ItemsCountPerWidth = 3;
    public int ItemsCountPerHeight = 2;

    /// <summary>
    /// Items are kept in the order they were added, and each list index is also the grid slot that
    /// Refresh uses to place the item.
    /// </summary>
    private List<Item> objects = new List<Item>();
    private Pool pool;
    /// <summary>
    /// Set by OnActivePage so that repeated calls do not notify items again. OnInactivePage clears
    /// it.
    /// </summary>
    private bool isActive = false;

    //--------------------------------------------------------------------------------
    //  Delay to Activate scriptable object
    //--------------------------------------------------------------------------------
    private bool activateCurrentPage = false;
    private float timer = 0.0f;
    //--------------------------------------------------------------------------------

    //--------------------------------------------------------------------------------
    public void SetPool(Pool pool)
    {
        this.pool = pool;
    }

    /// <summary>
    /// Matches with Equals and counts only items that currently have a GUI object, so it returns -1
    /// both when the item is absent and when the item is not drawn.
    /// </summary>
    public int GetItemIndex(T item)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null && objects[i].item.Equals(item) && objects[i].guiObject != null)
            {
                return i;
            }
        }
        return -1;
    }

    public GUI3DPooledPageSliderItem<T, PageType> GetItemGuiObject(T item)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null && objects[i].item.Equals(item) && objects[i].guiObject != null)
            {
                return objects[i].guiObject;
            }
        }
        return null;
    }

    public void SetPageSlider(GUI3DPooledPageSlider<T, PageType> pageSlider)
    {
        this.pageSlider = pageSlider;
    }
    //--------------------------------------------------------------------------------

    private void CreateGUIObjects()
    {
        // With no pool set, items stay as data only and Refresh lays nothing out.
        if (pool == null)
        {
            return;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            Item item = objects[i];
            // Items that already hold a pooled object are skipped, so repeated Refresh calls do
            // not take extra objects from the pool.
            if (item.poolObject == null)
            {
                item.poolObject = pool.Create();
            }
            else
            {
                // Not Need to Create Object
                continue;
            }

            // If the pool returns nothing, the item keeps null references and Refresh skips it.
            if (item.poolObject == null)
            {
                continue;
            }

            item.guiObject = item.poolObject.GetComponent<GUI3DPooledPageSliderItem<T, PageType>>();
            if (item.guiObject != null)
            {
                SetParent(item);
                
                if (item.guiObject is IGUI3DInteractiveObject || item.guiObject is IGUI3DObject)
                {
                    if (GetPanel() != null)
                    {
                        GetPanel().AddGUI3DObject((IGUI3DObject)item.guiObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unregisters each GUI object from the panel before recycling its pooled object, then nulls
    /// both references so the next CreateGUIObjects takes fresh ones. The item data stays in the
    /// list.
    /// </summary>
    public void RecycleGUIObjects()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            Item item = objects[i];
            if (item.poolObject != null)
            {
                if (item.guiObject != null)
                {
                    if (item.guiObject is IGUI3DInteractiveObject || item.guiObject is IGUI3DObject)
                    {
                        if (GetPanel() != null)
                        {
                            GetPanel().RemoveGUI3DObject((IGUI3DObject)item.guiObject);
                        }
                    }
                }
                item.poolObject.Recycle();
            }

            item.poolObject = null;
            item.guiObject = null;
        }
    }

    public void RefreshItem(T item)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            // Matches with CompareTo, not Equals as GetItemIndex does, and refreshes only the
            // first drawn match.
            if (objects[i] != null && objects[i].item.CompareTo(item) == 0 && objects[i].guiObject != null)
            {
                objects[i].guiObject.Refresh();
                break;
            }
        }
    }

    /// <summary>
    /// Only a visible page holds pooled objects. A hidden page gives them back here.
    /// </summary>
    public void Refresh()
    {
        if (IsVisible())
        {
            CreateGUIObjects();

            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null && objects[i].guiObject != null)
                {
                    // Create receives the item data on every refresh, so a reused pooled object is
                    // bound again to the current item.
                    objects[i].guiObject.Create(objects[i].item, objects[i].optionalParams, pageSlider);

                    Vector3 position = new Vector3();
                    Vector3 objectSize = objects[i].guiObject.GetObjectSize();
                    objectSize.x *= objects[i].guiObject.transform.localScale.x;
                    objectSize.y *= objects[i].guiObject.transform.localScale.y;

                    // Half the span from the first to the last item center, using this item's
                    // scaled size. For example, width 10, spacing 5 and 3 columns give (10+5)*2/2
                    // = 15, so the columns sit at -15, 0 and 15. Height 4, spacing 0 and 2 rows
                    // give 4*1/2 = 2, so the rows sit at +2 and -2.
                    Vector3 totalSize = objectSize;
                    totalSize.x += SpaceBetweenItems.x;
                    totalSize.y += SpaceBetweenItems.y;
                    totalSize.x *= ItemsCountPerWidth - 1;
                    totalSize.y *= ItemsCountPerHeight - 1;
                    totalSize /= 2.0f;

                    // i % ItemsCountPerWidth gives the column and i / ItemsCountPerWidth gives the
                    // row, filling left to right and then top to bottom.
                    position.x = -totalSize.x + (i % ItemsCountPerWidth) * (objectSize.x + SpaceBetweenItems.x);
                    position.y = +totalSize.y - (i / ItemsCountPerWidth) * (objectSize.y + SpaceBetweenItems.y);
                    // Keeps the z set by SetParent (-1 locally) so items stay in front of the
                    // page.
                    position.z = objects[i].guiObject.transform.localPosition.z;

                    objects[i].guiObject.transform.localPosition = position;
                    objects[i].guiObject.Refresh();
                }
            }
        }
        else
        {
            RecycleGUIObjects();
        }
    }

    /// <summary>
    /// Only visible items are told the page became active. ForceRefresh runs on every call, even
    /// when the page is already active, and expects GetPanel to return a panel.
    /// </summary>
    public void OnActivePage()
    {
        if (!isActive)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null && objects[i].guiObject != null && IsVisible())
                {
                    objects[i].guiObject.ActivePage();
                }
            }
            isActive = true;

            //--------------------------------------------------------------------------------
            //  Delay to Activate scriptable object
            //--------------------------------------------------------------------------------
            activateCurrentPage = true;
            timer = TimerToActivate;
            //--------------------------------------------------------------------------------
        }

        GetPanel().ForceRefresh();
    }

    private void Update()
    {
        if (activateCurrentPage)
        {
            // The countdown uses the GUI3DManager delta time and holds still while a popup is
            // shown.
            if (GUI3DPopupManager.Instance == null || GUI3DPopupManager.Instance.CurrentPopup == null)
            {
                timer -= MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime;
                if (timer <= 0.0f)
                {
                    RefreshAssets();
                }
            }
        }
    }

    /// <summary>
    /// Also callable directly. Resetting the flag stops Update from triggering it again.
    /// </summary>
    public void RefreshAssets()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null && objects[i].guiObject != null && IsVisible())
            {
                objects[i].guiObject.RefreshAssets();
            }
        }
        timer = 0.0f;
        activateCurrentPage = false;
    }

    /// <summary>
    /// Clears isActive so the next OnActivePage notifies items again, and cancels any pending asset
    /// refresh.
    /// </summary>
    public void OnInactivePage()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null && objects[i].guiObject != null && IsVisible())
            {
                objects[i].guiObject.InactivePage();
            }
        }
        isActive = false;
        activateCurrentPage = false;
    }

    private void SetParent(Item item)
    {
        // The local scale is saved first because assigning a parent makes Unity adjust the local
        // scale to keep the world scale. It is restored once the object is parented.
        Vector3 newScale = item.guiObject.transform.localScale;
        item.guiObject.transform.position = Vector3.zero;
        item.guiObject.transform.parent = transform;
        item.guiObject.AutoAdjustScale = AutoAdjustScale;
        item.guiObject.transform.localScale = newScale;
        item.guiObject.transform.localPosition = Vector3.zero - new Vector3(0.0f, 0.0f, 1.0f);
    }

    //--------------------------------------------------------------------------------
    public void AddItem(T item, object[] optionalParams)
    {
        // A new item has no pooled object and is drawn on the next Refresh. AddItem does not check
        // IsFull.
        Item newItem = new Item();
        newItem.item = item;
        newItem.poolObject = null;
        newItem.guiObject = null;
        newItem.optionalParams = optionalParams;
        objects.Add(newItem);
    }

    /// <summary>
    /// Removes only the first item whose CompareTo returns 0, recycling its object first. The
    /// remaining items keep their old positions until the next Refresh shifts their slots.
    /// </summary>
    public void RemoveItem(T obj)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].item.CompareTo(obj) == 0)
            {
                if (objects[i].poolObject != null)
                {
                    if (objects[i].guiObject != null && (objects[i].guiObject is IGUI3DInteractiveObject || objects[i].guiObject is IGUI3DObject) && GetPanel() != null)
                    {
                        GetPanel().RemoveGUI3DObject((IGUI3DObject)objects[i].guiObject);
                    }
                    objects[i].poolObject.Recycle();
                    objects[i].poolObject = null;
                    objects[i].guiObject = null;
                }

                objects.RemoveAt(i);
                break;
            }
        }
    }

    public T[] GetItems()
    {
        List<T> rtn = new List<T>();
        for (int i = 0; i < objects.Count; i++)
        {
            rtn.Add(objects[i].item);
        }
        return rtn.ToArray();
    }

    public void Clear()
    {
        RecycleGUIObjects();
        objects.Clear();
    }

    /// <summary>
    /// For example, 3 columns by 2 rows make the page full at 6 items.
    /// </summary>
    public bool IsFull()
    {
        return objects == null ? false : objects.Count >= ItemsCountPerWidth * ItemsCountPerHeight;
    }

    public bool IsEmpty()
    {
        return objects == null ? true : objects.Count == 0;
    }

    public int ObjectsCount
    {
        get
        {
            return objects == null ? 0 : objects.Count;
        }
    }
    //--------------------------------------------------------------------------------

    //--------------------------------------------------------------------------------
    private class Item
    {
        public T item;
        /// <summary>
        /// Both references stay null while the item is not drawn.
        /// </summary>
        public PoolGameObject poolObject;
        public object[] optionalParams;
        public GUI3DPooledPageSliderItem<T, PageType> guiObject;
    }
    //--------------------------------------------------------------------------------
}
