using UnityEngine;

/// <summary>
/// A GUI object that takes presses: from the pointer (GUI3DManager routes a press to the object under it) or from the pad
/// (GUI3DPadController). A press gives PressEvent; its end gives ReleaseEvent, and ClickEvent when it ends on the object.
/// A disabled object shows its skin's disabled texture and sends nothing.
/// </summary>
public class GUI3DInteractiveObject : GUI3DObject, IGUI3DInteractiveObject
{
	public delegate void OnPressEvent(GUI3DOnPressEvent evt);

	public delegate void OnReleaseEvent(GUI3DOnReleaseEvent evt);

	public delegate void OnClickEvent(GUI3DOnClickEvent evt);

	public event OnPressEvent PressEvent;

	public event OnReleaseEvent ReleaseEvent;

	public event OnClickEvent ClickEvent;

	/// <summary>
	/// Whether the pad may move its highlight here.
	/// </summary>
	public bool Selectable = true;

	/// <summary>
	/// Whether the pad's highlight pulses the object's colours.
	/// </summary>
	public bool Glow = true;

	public float GlowTimer = 0.5f;

	public Color GlowAdditiveColor = new Color(0.3f, 0.3f, 0.3f, 0f);

	public Color GlowTintColor = new Color(1f, 1f, 0.8f, 1f);

	/// <summary>
	/// Whether the pointer's presses reach the object.
	/// </summary>
	public bool CheckEvents = true;

	private bool interactive = true;
	private bool pressed;
	private bool rolledOver;
	private bool selected;

	protected override string GetTextureName(GUI3DSkin skin)
	{
		if (!interactive)
			return skin.DisabledTexture;
		if (pressed)
			return skin.PressedTexture;
		if (rolledOver || selected)
			return skin.RollOverTexture;
		return skin.TextureName;
	}

	private void RefreshLook()
	{
		if (Skin != GUI3DSkinType.None)
		{
			ApplySkin();
		}
	}

	public void SetEnable(bool enable)
	{
		interactive = enable;
		if (!enable)
		{
			pressed = false;
		}
		RefreshLook();
	}

	public bool IsEnabled()
	{
		return interactive;
	}

	public bool CheckEventsEnabled()
	{
		return CheckEvents && enabled && gameObject.activeInHierarchy && IsVisible();
	}

	public virtual bool IsDraggeable()
	{
		return false;
	}

	public void OnMouseIn()
	{
		rolledOver = true;
		RefreshLook();
	}

	public void OnMouseOut()
	{
		rolledOver = false;
		RefreshLook();
	}

	public virtual void OnClick(Vector3 position)
	{
		if (!interactive)
			return;
		if (ClickEvent != null)
			ClickEvent(new GUI3DOnClickEvent(this));
	}

	public virtual void OnDrag(Vector3 relativePosition)
	{
	}

	public virtual void OnCancelDrag()
	{
		pressed = false;
		RefreshLook();
	}

	public virtual void OnPress(Vector3 position)
	{
		if (!interactive)
			return;
		pressed = true;
		RefreshLook();
		if (PressEvent != null)
			PressEvent(new GUI3DOnPressEvent(this));
	}

	public virtual void OnRelease()
	{
		if (!interactive)
			return;
		pressed = false;
		RefreshLook();
		if (ReleaseEvent != null)
			ReleaseEvent(new GUI3DOnReleaseEvent(this));
	}

	public void OnSelected()
	{
		selected = true;
	}

	public void OnUnselected()
	{
		selected = false;
	}

	public bool IsRolledOver()
	{
		return rolledOver;
	}
}
