/// <summary>
/// An in-app purchase error callback that carries an error message string.
/// </summary>
public delegate void ISolnoLioInAppOnError(string error);
