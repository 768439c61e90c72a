using UnityEngine;

/// <summary>
/// A pooled scenery object (DecorationManager): the surfaces it may stand on and the radius it
/// needs there.
/// </summary>
public class Decoration : MonoBehaviour
{
	public float radius = 1f;
	public bool placeOnTrack;
	public bool placeOnHill;
	public bool placeOnWall;
	public bool placeOnCeil;

	[HideInInspector]
	public GameObject go;
	[HideInInspector]
	public Transform trans;

	public void Awake()
	{
		go = gameObject;
		trans = transform;
	}
}
