/// <summary>
/// Pairs a setup hook with a teardown hook for 3D GUI objects.
/// </summary>
public interface IGUI3DInit
{
    void GUI3DInit();

    void GUI3DDestroy();
}
