/// <summary>
/// Result of BeldeToManager.PlayerUpdate: success, and whether this device won the challenge for the
/// first time.
/// </summary>
public delegate void BeldeToUpdateChallengeRes(bool res, bool deviceWonChallengeFirstTime);
