/*
 * Declares an empty component that also runs in edit mode.
 */
using UnityEngine;

using System.Runtime.CompilerServices;


[ExecuteInEditMode]
public class DataSerializableArrayBehavior : MonoBehaviour
{
#region UNITY_METHODS
	
#endregion

	
}
