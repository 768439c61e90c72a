using UnityEngine;

/// <summary>
/// The full-screen flash (a lightning strike, an explosion): its renderer shows over the camera;
/// Reset turns it off.
/// </summary>
public class FlashFX : MonoBehaviorSingleton<FlashFX>
{
	public Renderer flashRenderer;

	public void Reset()
	{
		if (flashRenderer != null)
		{
			flashRenderer.enabled = false;
		}
	}
}
