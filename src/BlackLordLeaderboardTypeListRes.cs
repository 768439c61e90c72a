using System.Collections.Generic;

/// <summary>
/// The leaderboard types on the server (null when there are none or on failure).
/// </summary>
public delegate void BlackLordLeaderboardTypeListRes(bool res, List<LeaderboardType> list);
