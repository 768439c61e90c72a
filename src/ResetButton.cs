/*
 * Restarts the current run when the attached GUI3DButton is released, and can ask first through
 * the RestartGame popup. A dirty LevelStartPreferences reloads the game through the LoadInGame
 * transition. Otherwise the button's transition runs and the camera fades out with white, and the
 * reset itself happens in the fade callback. The button also disables itself in versus reply
 * matches with no retries left, and it subscribes to pad refreshes so that a stick user gets it
 * forced into selection.
 */
using UnityEngine;

public class ResetButton : MonoBehaviour
{
	public GUI3DTransition InGameMenuTransition;
	public bool confirmReset;
	
	private GUI3DButton button;
	
	void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DButton>();
		}
		
		button.ReleaseEvent += OnRelease;
        
        // Retries left are sender retries minus receiver retries. For example, 3 and 3 give 0,
        // which disables the button, while 3 and 1 leave it enabled.
        if (GameModeManager.GetMode() == GameMode.VersusMultiplayerReplyMatch)
        {
            int retries = VersusManager.Instance.CurrentVersusMultiplayer.matchData.SenderRetries -
                VersusManager.Instance.CurrentVersusMultiplayer.matchData.ReceiverRetries;
            
            button.SetEnable(retries > 0);
    	}
		
		if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && 
			MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
		{
			// Removing before adding keeps a single ForceSelect subscription even when OnEnable
			// runs again.
			MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedEvent -= ForceSelect;
			MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedEvent += ForceSelect;
		}
	}

	public void ForceSelect()
	{
		// Checked again when the pad refreshes, because by then the object may be inactive or the
		// stick unused.
		if (button && gameObject.activeSelf) 
		{
			if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && 
				MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
			{
				MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.ForceSelect(button);
			}
		}
	}
	
	void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DButton>();
		}
		
		button.ReleaseEvent -= OnRelease;
		
		if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && 
			MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
		{
			MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedEvent -= ForceSelect;
		}
	}
	
	public void OnRelease(GUI3DOnReleaseEvent evt)
	{
		button.CancelActions = true;
		
		if (confirmReset)
		{
			GUI3DPopupManager.Instance.ShowPopup("RestartGame", OnRestartGamePopupClosed);	
		}
		else
		{
			Reset();
		}
	}
	
	private void OnRestartGamePopupClosed(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			Reset();
		}
	}

	private void Reset()
	{
        if (LevelStartPreferences.GameMode == GameMode.VersusSinglePlayer)
        {
            DoReset();
        }
        else
		{
            DoReset();
        }
    }

    private void OnClosePopup(bool res)
    {
        if (res)
            DoReset();
        else
            BackToMainMenu();
    }

    private void DoReset()
	{
		if ( LevelStartPreferences.IsDirty )
		{
			GUI3DManager.Instance.ExecuteTransition("LoadInGame", false);			
		}
		else
		{
			// OnFadeOutComplete does the actual work: it unpauses, resets GameLogic and fades back
			// in, so the state changes under the fade.
			GUI3DManager.Instance.ExecuteTransition(button.ExcuteTransition, false);
			CameraFade.Instance.alphaColor = Color.white;
			CameraFade.Instance.FadeOut(0.3f, OnFadeOutComplete);
		}
	}
	
	private void BackToMainMenu()
	{
		GUI3DManager.Instance.ExecuteTransition( "LoadMainMenu", false );
	}
	
	void OnFadeOutComplete()
	{
		PauseManager.Instance.SetPause(false);
		GameLogic.Instance.Reset();
		CameraFade.Instance.FadeIn(0.3f);
	}
}
