using System;

/// <summary>
/// Time left until the leaderboards reset (TimeSpan.MinValue on failure).
/// </summary>
public delegate void BlackLordGetTimeLeftToResetRes(bool res, TimeSpan timeLeft);
