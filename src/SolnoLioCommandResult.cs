/// <summary>
/// Result of a SolnoLio command: finishOk tells success, error is the backend's text (empty on success).
/// </summary>
public delegate void SolnoLioCommandResult(bool finishOk, string error);
