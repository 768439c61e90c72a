/*
 * A score callback that delivers a leaderboard list, a completion flag and an error string.
 */
using System.Collections.Generic;

public delegate void dlgGetScoreResult(List<GameLeaderboard> date, bool finishOk, string err);
