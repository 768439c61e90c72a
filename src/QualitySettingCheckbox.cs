using UnityEngine;

/// <summary>
/// The quality level a checkbox of the quality option stands for; the box starts checked when it is the saved level.
/// </summary>
public class QualitySettingCheckbox : MonoBehaviour
{
	public Quality QualitySetting = Quality.STANDARD;

	private void Awake()
	{
		GUI3DCheckbox checkbox = GetComponent<GUI3DCheckbox>();
		checkbox.StartCheckStatus = QualitySetting == ConfigParams.Instance.GetQualitySettings();
		checkbox.Checked = checkbox.StartCheckStatus;
	}
}
