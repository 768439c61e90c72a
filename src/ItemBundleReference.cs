/*
 * Holds an item id and its optional and snap-to-floor flags, plus a serializable data form of the
 * same flags that also stores position, scale and rotation.
 */
using UnityEngine;

public class ItemBundleReference : MonoBehaviour {
	public string	 	itemId;
	public bool 		optional;
	public bool			snapToFloor;
}

[System.Serializable]
public class ItemBundleReferenceData {
	public string		itemId;
	public bool		 	optional;
	public bool		 	snapToFloor;
	public Vector3 		position;
	public Vector3 		scale;
	public Quaternion 	rotation;
}
