/*
 * Opens the about popup when the attached button is released. It subscribes to the button's
 * release event while the object is enabled and unsubscribes when disabled.
 */
using UnityEngine;

public class AboutButton : MonoBehaviour
{
    private GUI3DButton button;

    private void OnEnable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DButton>();
        }
        this.button.ReleaseEvent += new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
    }

    private void OnDisable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DButton>();
        }
        this.button.ReleaseEvent -= new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
    }

    private void OnRelease(GUI3DOnReleaseEvent evt)
    {
        // The body and title are looked up by key in the Settings section; the third argument is
        // passed as each lookup's default text.
        GUI3DPopupManager.Instance.ShowPopup("AboutPopup", GUI3DLocalization.Instance.GetText("Settings", "AboutText", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Settings", "AboutTitle", "!BAD_TEXT!"));
    }
}
