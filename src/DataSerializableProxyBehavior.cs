/*
 * Declares a DataSerializableBehavior subclass whose only addition is running in edit mode.
 */
using UnityEngine;

using System.Runtime.CompilerServices;


[ExecuteInEditMode]
public class DataSerializableProxyBehavior : DataSerializableBehavior
{
#region UNITY_METHODS

#endregion
	
}
