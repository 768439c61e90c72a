/*
 * Keeps a checkbox in step with ConfigParams.useGameCenter. Awake shows the saved value, and each
 * change while enabled is stored; turning it on also starts sign-in through Unity's Social API.
 */
using UnityEngine;

public class GameCenterCheckbox : MonoBehaviour
{
    private GUI3DCheckbox checkbox;

    private void Awake()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
        // The start status and the current state are both set to the saved flag.
        this.checkbox.StartCheckStatus = ConfigParams.Instance.useGameCenter;
        this.checkbox.Checked = this.checkbox.StartCheckStatus;
    }

    private void OnEnable()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
        this.checkbox.CheckboxChangeEvent += new GUI3DCheckbox.OnCheckboxChangeEvent(this.OnChange);
    }

    private void OnDisable()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
        this.checkbox.CheckboxChangeEvent -= new GUI3DCheckbox.OnCheckboxChangeEvent(this.OnChange);
    }

    private void OnChange(GUI3DOnCheckboxChangeEvent evt)
    {
        ConfigParams.Instance.useGameCenter = evt.Checked;
        if (ConfigParams.Instance.useGameCenter)
        {
            // Turning it off only clears the flag and does not sign out; the sign-in result goes
            // to OnAuth, which ignores it.
            UnityEngine.Social.localUser.Authenticate(this.OnAuth);
        }
    }

    public void OnAuth(bool s)
    {
    }
}
