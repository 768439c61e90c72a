// The game's namespace for its BlackLord server client; BackendLeaderboardsBlackLord imports it, and every name it
// uses from the client (LeaderboardManager, BlackLordRes and the result delegates) is declared globally.
namespace com.fenrerastudios.blacklord
{
}
