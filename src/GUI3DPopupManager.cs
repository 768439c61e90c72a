using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one popup at a time over the screens, chosen by name among the popups below it; while one is open it alone takes
/// the pointer's presses. Closing it gives its result to the popup's CloseEvent, then to the callback given to ShowPopup,
/// then to the callback given to CloseCurrentPopup, then once to each callback added by AddClosePopUpCallback.
/// A popup shown while another is open takes its place; the other closes without results.
/// </summary>
public class GUI3DPopupManager : GUI3D
{
	public enum PopupResult
	{
		Yes,
		No,
		Cancel
	}

	public delegate void OnCloseCallback(PopupResult result);

	/// <summary>
	/// Sent after a popup is shown.
	/// </summary>
	public event Action OnShowPopup;

	private static GUI3DPopupManager instance;

	public static GUI3DPopupManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GUI3DPopupManager>();
			}
			return instance;
		}
	}

	private GUI3DPopup current;
	private OnCloseCallback currentCallback;
	private GUI3DSkinType iconToClear = GUI3DSkinType.None;
	private readonly List<OnCloseCallback> closeCallbacks = new List<OnCloseCallback>();

	public GUI3DPopup CurrentPopup
	{
		get { return current; }
	}

	public void AddClosePopUpCallback(OnCloseCallback callback)
	{
		closeCallbacks.Add(callback);
	}

	public override List<IGUI3DInteractiveObject> GetInteractiveControls()
	{
		return current != null ? current.GetInteractiveControls() : new List<IGUI3DInteractiveObject>();
	}

	public void ShowPopup(string name)
	{
		Show(name, null, null, GUI3DSkinType.None, null, false, null);
	}

	public void ShowPopup(string name, string text)
	{
		Show(name, text, null, GUI3DSkinType.None, null, false, null);
	}

	public void ShowPopup(string name, string text, string title)
	{
		Show(name, text, title, GUI3DSkinType.None, null, false, null);
	}

	public void ShowPopup(string name, string text, OnCloseCallback callback)
	{
		Show(name, text, null, GUI3DSkinType.None, callback, false, null);
	}

	public void ShowPopup(string name, string text, string title, OnCloseCallback callback)
	{
		Show(name, text, title, GUI3DSkinType.None, callback, false, null);
	}

	public void ShowPopup(string name, string text, string title, GUI3DSkinType icon, OnCloseCallback callback, params object[] parameters)
	{
		Show(name, text, title, icon, callback, false, parameters);
	}

	public void ShowPopup(string name, string text, string title, GUI3DSkinType icon, params object[] parameters)
	{
		Show(name, text, title, icon, null, false, parameters);
	}

	/// <summary>
	/// With clearIcon, the icon's texture is let go (GUI3DGlobalParameters.ClearVolatileTexture) when the popup closes.
	/// </summary>
	public void ShowPopup(string name, string text, string title, GUI3DSkinType icon, bool clearIcon, params object[] parameters)
	{
		Show(name, text, title, icon, null, clearIcon, parameters);
	}

	public void ShowPopup(string name, OnCloseCallback callback, params object[] parameters)
	{
		Show(name, null, null, GUI3DSkinType.None, callback, false, parameters);
	}

	public void ShowPopup(string name, GUI3DSkinType icon, OnCloseCallback callback, params object[] parameters)
	{
		Show(name, null, null, icon, callback, false, parameters);
	}

	public void ShowPopup(string name, params object[] parameters)
	{
		Show(name, null, null, GUI3DSkinType.None, null, false, parameters);
	}

	private GUI3DPopup Find(string name)
	{
		foreach (GUI3DPopup popup in GetComponentsInChildren<GUI3DPopup>(true))
		{
			if (popup.name == name)
				return popup;
		}
		return null;
	}

	private void Show(string name, string text, string title, GUI3DSkinType icon, OnCloseCallback callback, bool clearIcon, object[] parameters)
	{
		GUI3DPopup popup = Find(name);
		if (popup == null)
		{
			Debug.LogError("Missing popup '" + name + "'");
			return;
		}
		if (current != null)
		{
			GUI3DPopup replaced = current;
			current = null;
			ClearIcon();
			replaced.HideNow();
		}
		popup.Params = parameters;
		if (text != null && popup.TextField != null)
			popup.TextField.Text = text;
		if (title != null && popup.Title != null)
			popup.Title.Text = title;
		if (icon != GUI3DSkinType.None && popup.Icon != null)
			popup.Icon.RefreshMaterial(icon, true);
		current = popup;
		currentCallback = callback;
		iconToClear = clearIcon ? icon : GUI3DSkinType.None;
		popup.Show();
		if (OnShowPopup != null)
			OnShowPopup();
	}

	public void CloseCurrentPopup(PopupResult result)
	{
		Close(result, null);
	}

	/// <summary>
	/// Closes at once, without the popup's outro.
	/// </summary>
	public void CloseCurrentPopup(PopupResult result, bool immediate)
	{
		Close(result, null, immediate);
	}

	public void CloseCurrentPopup(PopupResult result, OnCloseCallback callback)
	{
		Close(result, callback);
	}

	private void Close(PopupResult result, OnCloseCallback callback, bool immediate = false)
	{
		GUI3DPopup popup = current;
		if (popup == null)
			return;
		current = null;
		OnCloseCallback shown = currentCallback;
		currentCallback = null;
		ClearIcon();
		popup.SendClose(result);
		if (popup != current)
		{
			if (immediate)
				popup.HideNow();
			else
				popup.Hide();
		}
		if (shown != null)
			shown(result);
		if (callback != null)
			callback(result);
		OnCloseCallback[] callbacks = closeCallbacks.ToArray();
		closeCallbacks.Clear();
		foreach (OnCloseCallback c in callbacks)
			c(result);
	}

	private void ClearIcon()
	{
		if (iconToClear != GUI3DSkinType.None)
		{
			GUI3DGlobalParameters.Instance.ClearVolatileTexture(GUI3DGlobalParameters.Instance.GetSkin(iconToClear));
			iconToClear = GUI3DSkinType.None;
		}
	}
}
