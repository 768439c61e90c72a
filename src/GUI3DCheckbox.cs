using UnityEngine;

/// <summary>
/// A box the player checks and unchecks with a press; each change by the player sends CheckboxChangeEvent. Inside a
/// GUI3DOption the box is one of a group, of which one is checked.
/// </summary>
public class GUI3DCheckbox : GUI3DInteractiveObject
{
	public delegate void OnCheckboxChangeEvent(GUI3DOnCheckboxChangeEvent evt);

	public event OnCheckboxChangeEvent CheckboxChangeEvent;

	/// <summary>
	/// The state the box starts with.
	/// </summary>
	public bool StartCheckStatus;

	private bool isChecked;

	/// <summary>
	/// Setting it shows the state; only a press sends CheckboxChangeEvent.
	/// </summary>
	public bool Checked
	{
		get { return isChecked; }
		set
		{
			isChecked = value;
			if (Skin != GUI3DSkinType.None)
			{
				ApplySkin();
			}
		}
	}

	protected override void Awake()
	{
		isChecked = StartCheckStatus;
		base.Awake();
	}

	protected override string GetTextureName(GUI3DSkin skin)
	{
		if (!isChecked)
			return IsRolledOver() ? skin.UncheckedRollOverTexture : base.GetTextureName(skin);
		if (!IsEnabled())
			return skin.DisabledTexture;
		return IsRolledOver() ? skin.CheckedRollOverTexture : skin.CheckedTexture;
	}

	public override void OnRelease()
	{
		if (!IsEnabled())
			return;
		base.OnRelease();
		GUI3DOption option = GetOption();
		if (option != null)
		{
			option.Select(this);
		}
		else
		{
			Checked = !Checked;
			if (CheckboxChangeEvent != null)
				CheckboxChangeEvent(new GUI3DOnCheckboxChangeEvent(this, isChecked));
		}
	}

	private GUI3DOption GetOption()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			GUI3DOption option = t.GetComponent<GUI3DOption>();
			if (option != null)
				return option;
		}
		return null;
	}
}
