using UnityEngine;

/// <summary>
/// An item (a tree) whose model TreeShaker shakes when a rider (the player or a racer) runs into it.
/// </summary>
public class ItemShakeable : Item
{
	public GameObject model;

	public void OnTriggerEnter(Collider other)
	{
		Avatar avatar = other.GetComponent<Avatar>();
		if (avatar != null)
		{
			MonoBehaviorSingleton<TreeShaker>.Instance.TryShakeItem(this, avatar.IsPlayer);
		}
	}
}
