/// <summary>
/// A parameterless callback that signals new data has arrived from the data store.
/// </summary>
public delegate void OnNewDataArrivedFromDataStore();
