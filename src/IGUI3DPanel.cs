/*
 * Declares the mouse enter, exit and release callbacks a 3D GUI panel handles.
 */
using UnityEngine;

public interface IGUI3DPanel
{
    void OnMouseIn(Vector3 position);

    void OnMouseRelease();

    void OnMouseReleaseOutside();

    void OnMouseOut();
}
