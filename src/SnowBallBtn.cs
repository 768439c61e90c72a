/*
 * Handles the in-game snowball button. A release spends one snowball and switches the avatar's
 * state machine to SNOWBALL_SLIDING. With no snowballs left it plays a click, and for a living
 * avatar it pauses the game and opens the SpecialGiftPopup. The static isPause records that this
 * button caused the pause, and Update clears it once PauseManager stops pausing. Update also fires
 * a release on joystick button 11 or on a MogaInput start or select press.
 */
using UnityEngine;
//to snowball
public class SnowBallBtn : MonoBehaviour
{
    private  GUI3DInteractiveObject button;
    public static bool isPause = false;
    void OnEnable()
    {  
        if(button == null)
        {
            button = GetComponent<GUI3DInteractiveObject>();
        }
        button.ReleaseEvent += OnRelease; 
    }

    void OnDisable()
    {  
        if(button == null)
        {
            button = GetComponent<GUI3DInteractiveObject>();
        }    
        button.ReleaseEvent -= OnRelease; 
    }

    void OnRelease(GUI3DOnReleaseEvent evt)
    {
        // Releases are ignored while a connected MogaInput controller holds B.
        if(!MogaInput.Instance.IsConnected() || !MogaInput.Instance.GetButtonB())
        {
            Debug.Log("---------GetSnowBallBtn"); 
            Debug.Log("SnowBallNumber:"+CharHelper.GetAvatar().inventory.GetSnowBalls());
            if(CharHelper.GetAvatar().inventory.GetSnowBalls() > 0) {
                CharHelper.GetAvatar().inventory.ConsumeSnowBall();
                Debug.Log("SnowBallNumber:"+CharHelper.GetAvatar().inventory.GetSnowBalls());
                CharHelper.GetAvatar().avatarStateMachine.SwitchTo(ActionCode.SNOWBALL_SLIDING);
            }
            else
            {
                 // The click sound depends on the active sound list, checking in-game first and
                 // then menu; if neither is active, no sound plays.
                 if(SoundManager.Instance.IsSoundListActive("SoundListInGame"))
                        SoundManager.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_CLICK);
                  else if (SoundManager.Instance.IsSoundListActive("SoundListMenu"))
                        SoundManager.Instance.PlayGui<SndIdMenu>(SndIdMenu.SND_MENU_CLICK);
                if(! CharHelper.GetAvatarAlive()) return ;
                isPause = true;
                PauseManager.Instance.SetPause(true);
                GUI3DPopupManager.Instance.ShowPopup("SpecialGiftPopup",
                    GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftDescription", "!BAD_TEXT!"), 
                    GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftTitle", "!BAD_TEXT!"));
               }
        }
        else
        {
            Debug.Log("error error!");
        }
    }

    // Update is called once per frame
    void Update()
    {
	    if (isPause && !PauseManager.Pause)
	    {
	        isPause = false;
	    }
	    // GetKeyDown is true only on the frame of the press, so holding the button fires a single
	    // release.
	    bool pressed = Input.GetKeyDown(KeyCode.JoystickButton11);
	    pressed = pressed || (MogaInput.Instance.IsConnected() && (MogaInput.Instance.GetButtonStartDown() || MogaInput.Instance.GetButtonSelectDown()));
		if (button != null)
		{
	    	if (pressed)
	    	{
	    		button.OnRelease();
	    	}
		}
	    
    }
}
