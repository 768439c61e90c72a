/// <summary>
/// Result of BeldeToManager.GetChallenge: success and the challenge (null when the server has none).
/// </summary>
public delegate void BeldeToGetChallengeRes(bool res, BeldeToData mobData);
