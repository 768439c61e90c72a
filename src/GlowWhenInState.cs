/*
 * Makes the button pulse between white and GlowColor while the transition manager is in one of
 * GlowStates, rechecked on each state change and on enable. Update lerps the button's shared
 * materials over Timer seconds and swaps direction at each end. The glow stops with white once
 * HasMovedStick reports true. A Timer of zero sets GlowColor once instead of pulsing. Releasing
 * the button when PlaysCount is zero sets the start-tutorial flag.
 */
using UnityEngine;

public class GlowWhenInState : MonoBehaviour
{
    public string[] GlowStates;

    public Color GlowColor = Color.red;
    public float Timer = 2;

    GUI3DButton button;

    GUI3DTransitionManager manager;

    bool glowing;

    Color sourceColor;
    Color destColor;

    float currentTimer;

    #region unity
    void OnEnable()
    {
        if(button == null)
        {
            button = GetComponent<GUI3DButton>();
        }

        button.ReleaseEvent += OnRelease;

        if (manager == null)
        {
            // The manager is fetched once and kept; the handler added here is removed in
            // OnDisable, so it fires only while this component is enabled.
            manager = MonoBehaviorSingleton<GUI3DManager>.Instance.GetComponent<GUI3DTransitionManager>();
        }
        if(manager != null)
        {
            manager.OnChangeState += OnChangeState;
        }

        // Every enable restarts the pulse at the start of a cycle, going from white toward
        // GlowColor.
        sourceColor = Color.white;
        destColor = GlowColor;

        currentTimer = 0;

        // Applies the current state at once, so a button enabled inside a glow state glows without
        // waiting for the next state change.
        CheckForGlow(manager.CurrentState);
    }
    void OnDisable()
    {
        if(button == null)
        {
            button = GetComponent<GUI3DButton>();
        }

        button.ReleaseEvent -= OnRelease;

        if (manager != null)
        {
            manager.OnChangeState -= OnChangeState;
        }
    }

    void OnRelease(GUI3DOnReleaseEvent evt)
    {
        if (ConfigParams.Instance.PlaysCount == 0)
        {
            LevelStartPreferences.SetStartTutorialFlag();
        }
    }

    void Update()
    {
        if(glowing)
        {
            if(!MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.HasMovedStick())
            {
                // Uses GUI3DManager's DeltaTime, and time accumulates only while the stick is
                // untouched.
                currentTimer += MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime;

                // At the end of each half-cycle the timer resets and the direction swaps. With
                // Timer 2, white fades to GlowColor over 2 s, then back over the next 2 s. This
                // object's own renderer gets destColor here, separately from the button's
                // materials.
                if(currentTimer >= Timer)
                {
                    currentTimer = 0;

                    if(renderer && renderer.sharedMaterial)
                    {
                        renderer.sharedMaterial.color = destColor;
                    }

                    if(sourceColor == Color.white)
                    {
                        sourceColor = GlowColor;
                        destColor = Color.white;
                    }
                    else
                    {
                        sourceColor = Color.white;
                        destColor = GlowColor;
                    }
                }
                else
                {
                    // At currentTimer 0.5 with Timer 2, the color is a quarter of the way from
                    // sourceColor to destColor.
                    SetButtonColor(Color.Lerp(sourceColor, destColor, currentTimer / Timer));
                }
            }
            else
            {
                SetButtonColor(Color.white);

                glowing = false;
            }
        }
    }
    #endregion
    #region functions
    void CheckForGlow (string state)
    {
        glowing = false;

        foreach(string cState in GlowStates)
        {
            if(cState == state)
            {
                glowing = true;
                break;
            }
        }

        if(!glowing)
        {
            SetButtonColor(Color.white);
        }
        else if(Timer == 0)
        {
            // With Timer zero there is no pulse: GlowColor is applied once and glowing is cleared,
            // so Update leaves the color alone.
            SetButtonColor(GlowColor);

            glowing = false;
        }
    }

    void OnChangeState (string state)
    {
        CheckForGlow(state);
    }

    /// <summary>
    /// Writes every shared material on the button's renderer, so other renderers sharing those
    /// materials change color as well.
    /// </summary>
    void SetButtonColor(Color color)
    {
        if(button != null && button.renderer != null)
        {
            Material[] buttonMaterials = button.renderer.sharedMaterials;
            
            if(buttonMaterials != null)
            {
                for(int i = 0;i < buttonMaterials.Length;i++)
                {
                    Material buttonMaterial = buttonMaterials[i];

                    if(buttonMaterial != null)
                    {
                        buttonMaterial.color = color;
                    }
                }
            }
        }
    }

    #endregion
}
