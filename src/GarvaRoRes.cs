// BlackLordRes is the same backend callback under the game's other name for its server.
global using BlackLordRes = GarvaRoRes;

/// <summary>
/// Result of a server command: res tells success, str is the [res] payload or the error text.
/// </summary>
public delegate void GarvaRoRes(bool res, string str);
