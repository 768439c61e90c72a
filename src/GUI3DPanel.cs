using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A container of GUI objects; the objects below it, and those added to it, belong to it (IGUI3DObject.GetPanel).
/// ForceRefresh tells the screen it is on that its controls have changed.
/// </summary>
public class GUI3DPanel : GUI3DObject, IGUI3DPanel
{
	private readonly List<IGUI3DObject> objects = new List<IGUI3DObject>();

	public void AddGUI3DObject(IGUI3DObject obj)
	{
		if (!objects.Contains(obj))
		{
			objects.Add(obj);
		}
		obj.SetPanel(this);
	}

	public void RemoveGUI3DObject(IGUI3DObject obj)
	{
		objects.Remove(obj);
		if (obj.GetPanel() == this)
		{
			obj.SetPanel(null);
		}
	}

	public void ForceRefresh()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			GUI3D gui = t.GetComponent<GUI3D>();
			if (gui != null)
			{
				gui.Refresh();
				return;
			}
		}
	}

	public virtual void OnMouseIn(Vector3 position)
	{
	}

	public virtual void OnMouseRelease()
	{
	}

	public virtual void OnMouseReleaseOutside()
	{
	}

	public virtual void OnMouseOut()
	{
	}
}
