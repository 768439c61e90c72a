/*
 * Registers an empty component under the Modular GUI/3D menu, and its OnEnable does nothing.
 */
using UnityEngine;

[AddComponentMenu("Modular GUI/3D/MonoBehaviors/GUI3DCredits")]
public class Credits : MonoBehaviour
{
	public void OnEnable()
	{
	}
}
