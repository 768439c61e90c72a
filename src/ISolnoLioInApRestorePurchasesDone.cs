/// <summary>
/// A parameterless callback that signals a purchase restore has finished.
/// </summary>
public delegate void ISolnoLioInApRestorePurchasesDone();
