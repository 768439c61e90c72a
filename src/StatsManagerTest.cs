/*
 * Draws one 300 by 300 button; each click logs a MAIN_MENU_BUTTON event with the text TEST through
 * StatsManager.
 */
using UnityEngine;

public class StatsManagerTest : MonoBehaviour {

    #region Methods 

    // Use this for initialization
    void Start() {

    }

    void OnGUI() {
            if (GUILayout.Button("Log Event", GUILayout.Width(300), GUILayout.Height(300)))
        {
            StatsManager.LogEvent(StatVar.MAIN_MENU_BUTTON, "TEST");
        }
    }

    #endregion

}
