/// <summary>
/// The sign-in side of a leaderboards and achievements backend.
/// </summary>
public interface BackendBase
{
	bool IsServiceAvailable();
	void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut);
	void Logout();
	bool IsPlayerAuthenticated();
	string GetPlayerName();
	bool IsWaitingResponse();
}
