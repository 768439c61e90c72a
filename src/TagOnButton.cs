/*
 * Shows the TaggedMission popup when the child GUI3DButton is released; the handler is attached in
 * OnEnable and detached in OnDisable.
 */
using UnityEngine;

public class TagOnButton : MonoBehaviour {
    GUI3DButton button = null;
    void OnEnable()
    {
        if (button == null)
        {
            // Cached after the first lookup.
            button = GetComponentInChildren<GUI3DButton>();
        }
        button.ReleaseEvent += OnRelease;
    }
    void OnDisable()
    {
        if (button == null)
        {
            button = GetComponentInChildren<GUI3DButton>();
        }
        button.ReleaseEvent -= OnRelease;
    }
    void OnRelease(GUI3DOnReleaseEvent evt)
    {
        GUI3DPopupManager.Instance.ShowPopup("TaggedMission");
    }
}
