/*
 * A difficulty button in the select-difficulty popup. On enable, it is enabled and listens for
 * release only if LevelUpManager's unlocked level has reached its Difficulty; otherwise it is
 * shown disabled. The Easy button, on the SelectLevel or Shop screens with a pad stick in use,
 * also registers ForceSelect so the pad selects it on refresh. A release stores the difficulty,
 * closes the popup and, after any incentive popup, either loads the game or, when already in game,
 * fades out, resets the game and fades back in on the HUD.
 */
using UnityEngine;

public class SelectDifficulty : MonoBehaviour
{
    private GUI3DButton button;
    public DifficultyType Difficulty;
    private GUI3DTransition transition;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DButton>();
        }
        
        // The comparison uses the enum's order; e.g. with Hard unlocked, any Difficulty declared
        // at or before Hard passes.
        if (MonoBehaviorSingleton<LevelUpManager>.Instance.UnlockedLevel >= Difficulty)
        {
            this.button.ReleaseEvent += new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
            // The transition is looked up once, on the button's panel; OnRelease does nothing
            // while it is null.
            if ((this.transition == null) && (this.button.GetPanel() != null))
            {
                this.transition = this.button.GetPanel().GetComponent<GUI3DTransition>();
            }
            this.button.SetEnable(true);
        }
        else
        {
            this.button.SetEnable(false);
        }
        if (Difficulty == DifficultyType.Easy)
        {
            if ((MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "SelectLevel") || (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "Shop"))
            {
                if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
                {
                    // Removing before adding keeps a single subscription across repeated enables.
                    MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedPopupEvent -= new GUI3DPadController.OnPadRefreshed(this.ForceSelect);
                    MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedPopupEvent += new GUI3DPadController.OnPadRefreshed(this.ForceSelect);                    
                }
            }
        }
    }
    public void ForceSelect()
    {
        if (Difficulty == DifficultyType.Easy)
        {
            if ((MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "SelectLevel") || (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "Shop"))
            {
                // The conditions are checked again at call time, since the pad event can fire
                // after the screen or this object has changed.
                if (this.button && this.gameObject.activeSelf)
                {
                    if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
                    {
                        MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.ForceSelect(button);
                    }
                }
            }
        }
    }
    private void OnDisable()
    {
        if (this.button == null)
        {
            this.button = base.GetComponent<GUI3DButton>();
        }
        // Removing a handler that was never added, as for a locked button, has no effect.
        this.button.ReleaseEvent -= new GUI3DInteractiveObject.OnReleaseEvent(this.OnRelease);
        if (MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance && MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
        {
            MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.OnPadRefreshedPopupEvent -= new GUI3DPadController.OnPadRefreshed(this.ForceSelect);
        }
    }

    private void OnRelease(GUI3DOnReleaseEvent evt)
    {
        if (this.transition != null)
        {          
            // Keeps the current location and changes only the difficulty.
            LevelStartPreferences.SelectLocation(LevelStartPreferences.Location, Difficulty);
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
            // Goes on from the main menu, when the start preferences are dirty, or from the InGame
            // level; elsewhere the popup just closes.
            if ((Loader.GetLevel() == Loader.GetMainMenuLevelName()) || LevelStartPreferences.IsDirty || (Loader.GetLevel() == "InGame"))
            {
                // OnClose runs after the incentive popup closes, or at once with Yes when there is
                // none; it does not read the result.
                if (IncentivesManager.CheckForIncentive())
                {
                    IncentivesManager.ShowCurrentIncentive(new GUI3DPopupManager.OnCloseCallback(this.OnClose));
                }
                else
                {
                    this.OnClose(GUI3DPopupManager.PopupResult.Yes);
                }
            }
        }
    }

    private void OnClose(GUI3DPopupManager.PopupResult result)
    {
        // From the main menu or with dirty preferences, a full LoadInGame transition runs, and the
        // tutorial start flag is reset only when not coming from the main menu. A clean in-game
        // restart fades to white instead.
        if ((Loader.GetLevel() == Loader.GetMainMenuLevelName()) || LevelStartPreferences.IsDirty)
        {
            if (Loader.GetLevel() != Loader.GetMainMenuLevelName())
            {
                LevelStartPreferences.ResetStartTutorialFlag();
            }
            LevelStartPreferences.ResetDirty();
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadInGame", false);
        }
        else if (Loader.GetLevel() == "InGame")
        {
            CameraFade.Instance.alphaColor = Color.white;
            // OnFadeOut runs once this 0.3 fade ends.
            CameraFade.Instance.FadeOut(0.3f, new FadeDone(this.OnFadeOut));
        }
    }

    private void OnFadeOut()
    {
        // Unpauses and resets the game logic while the screen is faded, then goes to the HUD and
        // fades back in.
        MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
        LevelStartPreferences.ResetStartTutorialFlag();
        MonoBehaviorSingleton<GameLogic>.Instance.Reset();
        MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHud", false);
        CameraFade.Instance.FadeIn(0.3f);
    }
}
