/*
 * Net pending count change for one item id, plus an unused LastCount slot.
 */
using UnityEngine;

public class ConsumableAction {
	public int Id;
	public int Count;
	public int LastCount;

	public ConsumableAction(int id, int count) {
		Id = id;
		Count = count;
	}
}
