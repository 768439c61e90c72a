/*
 * Data for a bundle of items: the item references, points checked below the floor, a spawner check
 * offset and radius, and a minimum distance to side walls.
 */
using UnityEngine;

public class ItemsBundle : MonoBehaviour {
	public ItemBundleReferenceData[] items;
	public Vector3[] checkPointsBelowFloor;
	public Vector3 spanwerCheckOffset;
	public float spanwerCheckRadius = 1f;
	public float minSidewallDistance = 2f;
}
