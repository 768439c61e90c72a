using UnityEngine;

/// <summary>
/// An item (a tree) whose model TreeShaker shakes when something hits it.
/// </summary>
public class ItemShakeable : Item
{
	public GameObject model;
}
