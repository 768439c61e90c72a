/*
 * Declares what a 3D GUI element must handle: pointer hover, click, press, release, drag and
 * cancel, and selection changes. It also answers queries for its position, size, enabled state and
 * rollover state, and shows or clears its textures.
 */
using UnityEngine;

public interface IGUI3DInteractiveObject
{
    bool CheckEventsEnabled();

    bool IsDraggeable();

    void OnMouseIn();

    void OnMouseOut();

    void OnClick(Vector3 position);

    void OnDrag(Vector3 relativePosition);

    void OnCancelDrag();

    void OnPress(Vector3 position);

    void OnRelease();

    void OnSelected();

    void OnUnselected();

    Vector3 RealPosition();

    Vector3 Size();

    void CleanTextures();

    void ShowTextures();

    bool IsRolledOver();

    bool IsEnabled();
}
