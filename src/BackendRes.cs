/// <summary>
/// The answer of a data store call: whether it worked, and the data read or the error text.
/// </summary>
public delegate void BackendRes(bool res, string data);
