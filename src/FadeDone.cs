/// <summary>
/// Called by CameraFade when a fade has finished.
/// </summary>
public delegate void FadeDone();
