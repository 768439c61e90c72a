using UnityEngine;

/// <summary>
/// Makes GUI objects in code.
/// </summary>
public static class GUI3DFactory
{
	/// <summary>
	/// A GUI object named after its skin, placed at its parent's origin, showing that skin of the group.
	/// </summary>
	public static GUI3DObject CreateGUI3DObject(GameObject parent, string group, string skin)
	{
		GameObject go = new GameObject(skin);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		GUI3DObject obj = go.AddComponent<GUI3DObject>();
		obj.RefreshMaterial(group, skin);
		return obj;
	}
}
