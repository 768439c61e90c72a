/// <summary>
/// Result of the startup query: success and what the server answered (null on failure).
/// </summary>
public delegate void GarvaRoStartupQueryRes(bool res, StartupInfo info);
