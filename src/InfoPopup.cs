/*
 * Each time it is enabled, sets up the icon of the GUI3DPopup on the same object from the popup's
 * params. The params are a skin name at [0], a category at [1] and an optional float resize factor
 * at [2].
 */
using UnityEngine;

public class InfoPopup : MonoBehaviour
{

    /// <summary>
    /// Cached on first enable; GetComponent runs again only while it is still null.
    /// </summary>
    private GUI3DPopup popup;
    private void OnEnable()
    {
        if (popup == null)
        {
            popup = this.GetComponent<GUI3DPopup>();
        }
        if (popup != null)
        {
            object[] paramList = popup.Params;
            if (paramList != null)
            {
                if (popup.Icon != null && paramList.Length >= 2 && paramList[0] is string && paramList[1] is string)
                {
                    string name = paramList[0] as string;
                    string category = paramList[1] as string;
                    float resizeFactor = 1;
                    // Only a boxed float passes the is-float test. An int or double at [2] leaves
                    // the factor at 1.
                    if (paramList.Length >= 3 && paramList[2] is float)
                    {
                        resizeFactor = (float)paramList[2];
                    }
                    GUI3DSkinType skin = GUI3DGlobalParameters.Instance.GetSkinType(name, category);
                    popup.Icon.ObjectSize = Vector2.zero;
                    popup.Icon.RefreshMaterial(skin);
                    // The factor scales whatever size the first RefreshMaterial leaves, and the
                    // material is then refreshed again. For example, 100x50 with a factor of 1.5
                    // becomes 150x75.
                    if (resizeFactor != 1)
                    {
                        popup.Icon.ObjectSize = new Vector2(popup.Icon.ObjectSize.x * resizeFactor, popup.Icon.ObjectSize.y * resizeFactor);
                        popup.Icon.RefreshMaterial(skin, true);
                    }
                }
            }
        }
    }

}
