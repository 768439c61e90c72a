using UnityEngine;

/// <summary>
/// Shows the upgrade value of item 110 as "x3" style text, or nothing when it is 1 or less.
/// </summary>
public class SkullyMultiplierGUI : MonoBehaviour {
    GUI3DText text;

    void OnEnable()
    {
        if (text == null)
        {
            text = GetComponent<GUI3DText>();
        }

        if (Shop.IsAvailable() && text != null)
        {
            // Cleared first so a multiplier of 1 leaves no stale text.
            text.Text = string.Empty;
            int skullyMultiplier = (int)Shop.Instance.GetItemUpgradeVal(110);
            if (skullyMultiplier > 1)
            {
                text.Text = "x" + skullyMultiplier;
            }
        }
    }
}
