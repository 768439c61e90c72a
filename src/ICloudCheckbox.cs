/*
 * Binds a checkbox to cloud saving. Unlike Awake-based setting checkboxes, it reads its state on
 * every enable, and shows checked only when useCloud is set and the local user is signed in.
 * Checking it while online starts sign-in if needed, and a successful sign-in syncs the player's
 * game data.
 */
using UnityEngine;

public class ICloudCheckbox : MonoBehaviour
{
    private GUI3DCheckbox checkbox;

    private void Awake()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
    }

    private void OnEnable()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
        bool showChecked =  ConfigParams.Instance.useCloud;
        // Example: useCloud true but not signed in shows unchecked.
        showChecked = showChecked && UnityEngine.Social.localUser.authenticated;
        this.checkbox.StartCheckStatus = showChecked;
        this.checkbox.Checked = this.checkbox.StartCheckStatus;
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
        ConfigParams.Instance.useCloud = evt.Checked;
        // The flag is stored before the reachability check, so it changes even when offline and
        // the error popup appears.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (ConfigParams.Instance.useCloud && !UnityEngine.Social.localUser.authenticated)
            {
                UnityEngine.Social.localUser.Authenticate(this.OnAuth);
            }
        }
        else
        {
            GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "NoInternet", "!BAD_TEXT!"));
        }
    }

    private void OnAuth(bool authenticated)
    {
        // The sign-in result overwrites both the checkbox and useCloud, so a failed sign-in
        // unticks the box and turns cloud saving off.
        this.checkbox.Checked = ConfigParams.Instance.useCloud = authenticated;
        if (authenticated)
        {
            PlayerAccount.GameData.Sync(new GameData.OnWebDataStoreRes(this.OnSync));
        }
    }

    private void OnSync(bool res)
    {
        Debug.Log("Sync res: " + res);
    }
}
