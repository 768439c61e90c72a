/*
 * Toggles the slide transition on the button's panel when the button is released, looking the
 * transition up lazily on enable and on release. Before toggling, an expanded or expanding panel
 * starts the intros of ExecTransitions; any other state starts their outros and logs an EXPAND
 * stat. After toggling, and on enable, the arrow (or the button itself when no arrow is set) is
 * mirrored only while the panel is Expanding.
 */
using UnityEngine;

public class ExpandButton : MonoBehaviour
{
    public GUI3DTransition[] ExecTransitions;

    public GUI3DObject Arrow;

    GUI3DButton button;

    GUI3DMenuSlideTransition transition;
    #region unity
    void OnEnable()
    {
        if (button == null)
        {
            button = GetComponent<GUI3DButton>();
        }

        // Paired with the removal in OnDisable, so the handler is registered once per enable.
        button.ReleaseEvent += ReleaseEvent;

        if (transition == null && button.GetPanel() != null)
        {
            transition = button.GetPanel().GetComponent<GUI3DMenuSlideTransition>();
        }

        // Syncs the arrow with the panel's current state when the button is re-enabled; if no
        // transition is found, the UVs are left alone.
        if (transition != null)
        {
            if (transition.CurrentState == GUI3DTransition.States.Expanding)
            {
                if (Arrow != null)
                {
                    Arrow.InvertHorizontalUV = true;

                    Arrow.RefreshUV();
                }
                else
                {
                    button.InvertHorizontalUV = true;

                    button.RefreshUVs();
                }
            }
            else
            {
                if (Arrow != null)
                {
                    Arrow.InvertHorizontalUV = false;

                    Arrow.RefreshUV();
                }
                else
                {
                    button.InvertHorizontalUV = false;

                    button.RefreshUVs();
                }
            }
        }
    }

    void OnDisable()
    {
        if (button == null)
        {
            button = GetComponent<GUI3DButton>();
        }

        button.ReleaseEvent -= ReleaseEvent;
    }
    #endregion
    #region event receivers
    void ReleaseEvent(GUI3DOnReleaseEvent evt)
    {
        if (transition == null && button.GetPanel() != null)
        {
            transition = button.GetPanel().GetComponent<GUI3DMenuSlideTransition>();
        }

        if (transition != null)
        {
            // Checked before ToggleExpanded runs, so this branch depends on the state the panel
            // had when the button was released.
            if (transition.CurrentState == GUI3DTransition.States.Expanded ||
                transition.CurrentState == GUI3DTransition.States.Expanding)
            {
                if (ExecTransitions != null)
                {
                    foreach (GUI3DTransition tSition in ExecTransitions)
                    {
                        tSition.StartIntroTransition();
                    }
                }
            }
            else
            {
                if (ExecTransitions != null)
                {
                    foreach (GUI3DTransition tSition in ExecTransitions)
                    {
                        tSition.StartOutroTransition();
                    }
                }


                StatsManager.LogEvent(StatVar.MAIN_MENU_BUTTON, "EXPAND");
            }

            transition.ToggleExpanded();

            // Read again after toggling; only Expanding mirrors the graphic, and every other
            // state, Expanded included, restores it.
            if (transition.CurrentState == GUI3DTransition.States.Expanding)
            {
                if (Arrow != null)
                {
                    Arrow.InvertHorizontalUV = true;

                    Arrow.RefreshUV();
                }
                else
                {
                    button.InvertHorizontalUV = true;

                    button.RefreshUVs();
                }
            }
            else
            {
                if (Arrow != null)
                {
                    Arrow.InvertHorizontalUV = false;

                    Arrow.RefreshUV();
                }
                else
                {
                    button.InvertHorizontalUV = false;

                    button.RefreshUVs();
                }
            }
        }
    }
    #endregion
}
