using UnityEngine;

/// <summary>
/// Simple script for setting the start color of a particle system to red if the gore setting is enabled.
/// </summary>
public class DeathImpactColorSwitcher : MonoBehaviour
{
	private void Start()
	{
		if (particleSystem && ConfigParams.Instance.UseGore())
		{
			// The red colour is only set once, at Start.
			particleSystem.startColor = Color.red;
		}
	}
}
