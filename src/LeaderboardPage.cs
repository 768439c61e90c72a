/*
 * Leaderboard page type pooled by the GUI for LeaderboardScoreData rows.
 */
using UnityEngine;

public class LeaderboardPage : GUI3DPooledPage<LeaderboardScoreData, LeaderboardPage>
{
}
