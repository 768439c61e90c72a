/*
 * Drives the in-game shield button. It shows the avatar's shield count and spends a shield on
 * release, and when no shield is left it pauses the game and opens the SpecialGiftPopup. The
 * static isPause marks that this button caused the pause, and Update clears it once PauseManager
 * is no longer paused. Update also treats joystick button 11, or a MogaInput start or select
 * press, as a release.
 */
using UnityEngine;


public class ShieldBtn : MonoBehaviour
{
    private  GUI3DInteractiveObject button;
    public GUI3DText Counter;
    /// <summary>
    /// Static, so it is shared by every ShieldBtn and is read by other classes.
    /// </summary>
    public static bool isPause = false;
    void OnEnable()
    {  
        // The counter is set here only when shop item 200 exists and a shield is held, and Update
        // rewrites it every frame anyway.
        ItemInfo info = Shop.Instance.GetItem(200);
        if(info != null && CharHelper.Available && CharHelper.GetAvatar().inventory.GetShields() > 0)
        {
           if(null != Counter)
            Counter.Text =   CharHelper.GetAvatar().inventory.GetShields().ToString();
        }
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
            // When usedShieldsSinceLastDead is zero, nothing is spent. A shield is consumed only
            // when the flag is non-zero, and the flag is then reset to zero.
            if(CharHelper.GetAvatar ().flags.usedShieldsSinceLastDead == 0)
            {
                Debug.Log("Nothing Happen~");
            }   
            else
            {
                if(CharHelper.GetAvatar().inventory.GetShields() > 0)
                {
                    CharHelper.GetAvatar().inventory.ConsumeShield();
                    MissionEventFactory.DispatchMissionEvent("shieldused", 1);
                    Umeng.GA.Use("item-1",1,10);
                    CharHelper.GetAvatar().flags.usedShieldsSinceLastDead = 0; 
                }
                else
                {
                    if(SoundManager.Instance.IsSoundListActive("SoundListInGame"))
                        SoundManager.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_CLICK);
                    else if (SoundManager.Instance.IsSoundListActive("SoundListMenu"))
                        SoundManager.Instance.PlayGui<SndIdMenu>(SndIdMenu.SND_MENU_CLICK);
                    // A dead avatar still gets the click sound, but no pause and no popup.
                    if(! CharHelper.GetAvatarAlive()) return ;
                    isPause = true;
                    PauseManager.Instance.SetPause(true);
                    GUI3DPopupManager.Instance.ShowPopup("SpecialGiftPopup",
                        GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftDescription", "!BAD_TEXT!"), 
                        GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftTitle", "!BAD_TEXT!"));
                }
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
	    bool pressed = Input.GetKeyDown(KeyCode.JoystickButton11);
	    pressed = pressed || (MogaInput.Instance.IsConnected() && (MogaInput.Instance.GetButtonStartDown() || MogaInput.Instance.GetButtonSelectDown()));
		if (button != null)
		{
	    	if (pressed)
	    	{
	    		button.OnRelease();
	    	}
		}
	    if(null != Counter)
            Counter.Text =  CharHelper.GetAvatar().inventory.GetShields().ToString();
    }
}
