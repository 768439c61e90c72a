// Stand-in for the namespace of the Google Play Games leaderboards plug-in, which the leaderboard and player-info
// testers import; they call nothing from it.
namespace GpgsLeaderboards
{
}
