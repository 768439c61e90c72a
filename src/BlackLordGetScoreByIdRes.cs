/// <summary>
/// One player's score on a leaderboard (0 on failure).
/// </summary>
public delegate void BlackLordGetScoreByIdRes(bool res, int score);
