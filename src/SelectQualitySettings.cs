/*
 * Applies the quality level of whichever checkbox becomes active in the option group on the same
 * object. It is subscribed only while enabled. The option component is fetched lazily in both
 * hooks, so unsubscribing works on its own.
 */
using UnityEngine;

public class SelectQualitySettings : MonoBehaviour
{
	private GUI3DOption options;

	private void OnEnable()
	{
		if (this.options == null)
		{
			this.options = base.GetComponent<GUI3DOption>();
		}
		this.options.OptionChangedEvent += this.OnOptionChanged;
	}

	private void OnDisable()
	{
		if (this.options == null)
		{
			this.options = base.GetComponent<GUI3DOption>();
		}
		this.options.OptionChangedEvent -= this.OnOptionChanged;
	}

	/// <summary>
	/// The active checkbox must carry a QualitySettingCheckbox. The main-menu player is told to
	/// refresh only when it exists.
	/// </summary>
	private void OnOptionChanged(GUI3DOnOptionChangedEvent evt)
	{
		QualitySettingCheckbox component = evt.ActiveCheckbox.GetComponent<QualitySettingCheckbox>();
		Quality qualitySetting = component.QualitySetting;
		ConfigParams.Instance.SetQualitySettings(qualitySetting);
		if (MonoBehaviorSingleton<MainMenuPlayer>.IsAvailable())
		{
			MonoBehaviorSingleton<MainMenuPlayer>.Instance.OnQualityChanged();
		}
	}
}
