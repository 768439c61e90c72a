using UnityEngine;

/// <summary>
/// The quality level a checkbox of the quality option stands for.
/// </summary>
public class QualitySettingCheckbox : MonoBehaviour
{
	public Quality QualitySetting = Quality.STANDARD;
}
