/*
 * Binds a checkbox to the gore setting. Awake copies ConfigParams.UseGore into both the start and
 * current state, and each change while enabled is passed to SetGore.
 */
using UnityEngine;

public class GoreCheckbox : MonoBehaviour
{
    private GUI3DCheckbox checkbox;

    private void Awake()
    {
        if (this.checkbox == null)
        {
            this.checkbox = base.GetComponent<GUI3DCheckbox>();
        }
        // This class reads the setting only in Awake, once per object.
        this.checkbox.StartCheckStatus = ConfigParams.Instance.UseGore();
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
        ConfigParams.Instance.SetGore(evt.Checked);
    }
}
