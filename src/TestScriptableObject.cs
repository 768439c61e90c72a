/*
 * Logs the OnEnable, OnDisable and OnDestroy lifecycle callbacks of a ScriptableObject to the
 * console.
 */
using UnityEngine;

public class TestScriptableObject : ScriptableObject
{
	private void OnEnable()
	{
		Debug.Log("TestScriptableObject.OnEnable");
	}
	
	private void OnDisable()
	{
		Debug.Log("TestScriptableObject.OnDisable");
	}
	
	private void OnDestroy()
	{
		Debug.Log("TestScriptableObject.OnDestroy");
	}
}
