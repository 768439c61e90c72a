/*
 * Two trigger components that each hold a reference to an ItemTrapJaw and test the layer of any
 * collider entering their trigger.
 */
using UnityEngine;

public class JawBorderCollision : MonoBehaviour {
	public ItemTrapJaw trapJaw;
	
	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.layer == 12) {
		}
	}
}

public class JawFrontCollision : MonoBehaviour {
	public ItemTrapJaw trapJaw;
	
	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.layer == 12) {
		}
	}
}
