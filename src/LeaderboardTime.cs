/// <summary>
/// Lists the leaderboard time windows: a single day, a week, or all time.
/// </summary>
public enum LeaderboardTime
{
    DAY,
    WEEK,
    ALL_TIME
}
