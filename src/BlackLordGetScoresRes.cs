using System.Collections.Generic;

/// <summary>
/// Leaderboard page result: success and the rows read (null on failure).
/// </summary>
public delegate void BlackLordGetScoresRes(bool res, List<GameLeaderboard> lbs);
