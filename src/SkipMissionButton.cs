/*
 * Shows or hides a skip button for one active mission and opens a confirmation popup when it is
 * released. On enable it finds its button and mission GUI, takes the mission index from the GUI
 * when it is a MissionActiveGUI, and subscribes to the button's release event. The button is
 * visible only for an uncompleted mission that is not a shop mission of another type. After a Yes
 * in the popup, it looks the mission up again and reapplies that rule.
 */
using UnityEngine;

public class SkipMissionButton : MonoBehaviour
{
    private int MissionIdx;
    private MissionGUI MissionGUI;
    private GUI3DButton button;
    private Mission mission;
    
    private void OnEnable()
    {        
        if ( this.button == null )
        {
            button = GetComponentInChildren<GUI3DButton>();
        }
        if ( this.MissionGUI == null )
        {
            this.MissionGUI = GetComponent<MissionGUI>();
        }
        
        // MissionIdx changes only when the GUI is a MissionActiveGUI; otherwise it keeps its
        // earlier value, which is 0 on first enable.
        var missionActiveGUI = this.MissionGUI as MissionActiveGUI;
        if(missionActiveGUI != null){
            MissionIdx = missionActiveGUI.activeMissionIndex;
        }
        
        // Removed again in OnDisable, so repeated enable and disable cycles don't stack handlers.
        button.ReleaseEvent += OnRelease;
        
        mission = MissionsManager.Instance.GetActiveMission(MissionIdx);
        // With no active mission, visibility is left as it was, whereas OnClose hides the button
        // in that case.
        if (mission != null)
        {
            MissionShop missionShop = mission as MissionShop;
            if (mission.completed || (missionShop != null && missionShop.missionType != MissionShopType.Skip)) //If it's completed or a shop and it's not a skip mission
            {
                button.SetVisible(false);
            }
            else
            {
                button.SetVisible(true);
            }
        }
    }

    private void OnDisable()
    {
        if ( this.button == null )
        {
            button = GetComponentInChildren<GUI3DButton>();
        }
        button.ReleaseEvent -= OnRelease;
    }

    private void OnRelease(GUI3DOnReleaseEvent evt)
    {
        GUI3DPopupManager.Instance.ShowPopup("SkipMission", OnClose, new object[] { this.mission, this.MissionGUI, this.button } );
    }
    
    private void OnClose(GUI3DPopupManager.PopupResult res)
    {
        // Any result other than Yes leaves the button as it is.
        if (res == GUI3DPopupManager.PopupResult.Yes)
        {
            // The mission is looked up again after confirmation, so visibility follows whatever
            // mission is now at MissionIdx.
            this.mission = MissionsManager.Instance.GetActiveMission(MissionIdx);
            MissionShop missionShop = this.mission as MissionShop;
            if (this.mission == null || mission.completed || (missionShop != null && missionShop.missionType != MissionShopType.Skip))
            {
                this.button.SetVisible(false);
            }
            else
            {
                this.button.SetVisible(true);
            }
        }
    }
}
