using UnityEngine;

/// <summary>
/// A slider from 0 (left end) to 100 (right end): a press or a drag sets the value at the pointer and sends
/// SliderValueChangedEvent when it changes.
/// </summary>
public class GUI3DSlider : GUI3DInteractiveObject
{
	public delegate void OnSliderValueChangedEvent(GUI3DOnSliderValueChangedEvent evt);

	public event OnSliderValueChangedEvent SliderValueChangedEvent;

	private int progress;
	private Vector3 pointer;

	public int Progress
	{
		get { return progress; }
		set { progress = Mathf.Clamp(value, 0, 100); }
	}

	public override bool IsDraggeable()
	{
		return true;
	}

	public override void OnPress(Vector3 position)
	{
		base.OnPress(position);
		pointer = position;
		SetFromPointer();
	}

	public override void OnDrag(Vector3 relativePosition)
	{
		pointer += relativePosition;
		SetFromPointer();
	}

	private void SetFromPointer()
	{
		if (!IsEnabled())
			return;
		float width = Size().x;
		if (width <= 0f)
			return;
		float left = RealPosition().x - width * 0.5f;
		int value = Mathf.Clamp(Mathf.RoundToInt((pointer.x - left) / width * 100f), 0, 100);
		if (value != progress)
		{
			progress = value;
			if (SliderValueChangedEvent != null)
				SliderValueChangedEvent(new GUI3DOnSliderValueChangedEvent(this, progress));
		}
	}
}
