/*
 * Binds a GUI3D slider to the sound manager's effects volume. On enable, the slider is set from
 * the stored volume, and each change while enabled is written back.
 */
using UnityEngine;

public class FXVolume : MonoBehaviour
{
    private GUI3DSlider slider;

    private void OnEnable()
    {
        if (this.slider == null)
        {
            this.slider = base.GetComponent<GUI3DSlider>();
        }
        // The volume is a 0–1 float and the slider an integer 0–100, so 0.75 becomes 75; the cast
        // truncates, so 0.756 also becomes 75.
        this.slider.Progress = (int) (MonoBehaviorSingleton<SoundManager>.Instance.FxVolume * 100f);
        this.slider.SliderValueChangedEvent += new GUI3DSlider.OnSliderValueChangedEvent(this.OnSliderChange);
    }

    private void OnDisable()
    {
        if (this.slider == null)
        {
            this.slider = base.GetComponent<GUI3DSlider>();
        }
        this.slider.SliderValueChangedEvent -= new GUI3DSlider.OnSliderValueChangedEvent(this.OnSliderChange);
    }

    private void OnSliderChange(GUI3DOnSliderValueChangedEvent evt)
    {
        // Reverse mapping: a slider value of 40 stores 0.4.
        MonoBehaviorSingleton<SoundManager>.Instance.FxVolume = ((float) evt.Value) / 100f;
    }
}
