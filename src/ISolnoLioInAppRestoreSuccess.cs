/// <summary>
/// A parameterless callback that signals a purchase restore succeeded.
/// </summary>
public delegate void ISolnoLioInAppRestoreSuccess();
