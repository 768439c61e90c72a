using UnityEngine;

/// <summary>
/// Resurrect button.
/// </summary>
public class ResurrectButton : MonoBehaviour
{
	/// <summary>
	/// A release resurrects the player (the paid resurrect's screen, "GameResurrect", after the offer).
	/// </summary>
	private GUI3DInteractiveObject button;
	
	void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
	
		button.ReleaseEvent += OnRelease; 
	}
	
	void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
	
		button.ReleaseEvent -= OnRelease; 
	}
	
	public void OnRelease(GUI3DOnReleaseEvent evt)
	{
		MonoBehaviorSingleton<GameLogic>.Instance.Resurrect();
	}
}
