/*
 * On each enable, if the character list is showing, it is hidden and the type selection is shown
 * instead, so a panel reopened with the list up returns to type selection.
 */
using UnityEngine;

public class SelectCharacterPanel : MonoBehaviour
{
    public GUI3DObject Characters;
    public GUI3DObject SelectType;

    private void OnEnable()
    {
        if ((Characters != null) && (SelectType != null))
        {
            if (Characters.gameObject.activeSelf)
            {
                Characters.gameObject.SetActive(false);
                SelectType.gameObject.SetActive(true);
            }
        }
    }
}
