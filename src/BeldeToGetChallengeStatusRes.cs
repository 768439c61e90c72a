/// <summary>
/// Result of BeldeToManager.GetChallengeStatus: success and the challenge's progress and state.
/// </summary>
public delegate void BeldeToGetChallengeStatusRes(bool res, BeldeToStatus mobStatus);
