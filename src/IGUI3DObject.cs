/*
 * Declares a 3D GUI element's link to its owning GUI3DPanel, its position and size queries,
 * texture toggling and visibility.
 */
using UnityEngine;

public interface IGUI3DObject
{
    GUI3DPanel GetPanel();

    void SetPanel(GUI3DPanel panel);

    Vector3 RealPosition();

    Vector3 Size();

    Vector3 GetObjectSize();

    void CleanTextures();

    void ShowTextures();

    bool IsVisible();

    void SetVisible(bool visible);
}
