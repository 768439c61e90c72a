/*
 * Forces fog on only while this camera renders, then restores the previous global fog setting.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ActivateFog : MonoBehaviour 
{
	bool revertFogState;

	void OnPreRender()
	{
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = true;
	}

	void OnPostRender()
	{
		RenderSettings.fog = revertFogState;
	}
}
