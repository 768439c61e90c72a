/// <summary>
/// A parameterless callback that signals new data has arrived from the backend.
/// </summary>
public delegate void OnNewDataArrivedFromBackend();
