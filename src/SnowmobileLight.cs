using UnityEngine;

/// <summary>
/// The snowmobile's headlight (its lights are children).
/// </summary>
public class SnowmobileLight : MonoBehaviour
{
	public void TurnOff()
	{
		Light[] lights = GetComponentsInChildren<Light>(true);
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].enabled = false;
		}
	}
}
