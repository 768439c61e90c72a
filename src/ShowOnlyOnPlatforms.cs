/*
 * Checks visibility when enabled and, if the object should be hidden, hides a GUI3DText first,
 * otherwise a GUI3DObject. Only when neither is present does it deactivate the whole GameObject.
 */
using UnityEngine;

public class ShowOnlyOnPlatforms : MonoBehaviour
{
	public RuntimePlatform[] platforms;

	public bool Disable;

	public bool DisableIfNotOuya;

	public bool DisableOnOuya = true;

	public bool showOnAmazonKindle = true;

	public bool DisableIfNotKindle;

	public bool DisableIfChinaCS;

	public bool DisableIfNotChinaCS;

	private GUI3DObject guiObject;

	private GUI3DText text;

	private void OnEnable()
	{
		if (this.guiObject == null)
		{
			this.guiObject = base.GetComponent<GUI3DObject>();
		}
		if (this.text == null)
		{
			this.text = base.GetComponent<GUI3DText>();
		}
		if (!this.isVisible())
		{
			if (this.text != null)
			{
				this.text.SetVisible(false);
			}
			else if (this.guiObject != null)
			{
				this.guiObject.SetVisible(false);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// With a platform list, a listed platform is shown unless Disable or DisableIfChinaCS is set.
	/// An unlisted platform is shown only when Disable is set. With no list, the result is just
	/// !Disable. For example, with the list {Android} and Disable false, Android is shown and
	/// iPhone is hidden.
	/// </summary>
	private bool isVisible()
	{
		if (this.platforms != null && this.platforms.Length > 0)
		{
			RuntimePlatform[] array = this.platforms;
			foreach (RuntimePlatform runtimePlatform in array)
			{
				if (Application.platform == runtimePlatform)
				{
					return !this.Disable && !this.DisableIfChinaCS;
				}
			}
			return this.Disable;
		}
		return !this.Disable;
	}
}
