/*
 * Draws gizmos in the object's local space, whether selected or not: a wide magenta bar and a
 * smaller green block set one unit along local forward.
 */
using UnityEngine;

public class ArrowEditorBehavior : MonoBehaviour
{
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(Vector3.zero, new Vector3(3, 1, 1));
		Gizmos.color = Color.green;
		// Centred at z = 1 with depth 1, the green block reaches from the bar's centre to z = 1.5,
		// so it shows which way the object faces.
		Gizmos.DrawCube(new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 1));
	}
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();
	}
}
