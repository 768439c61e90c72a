using System.Collections.Generic;

/// <summary>
/// Result of BeldeToManager.GetChallengeList: success and the challenges.
/// </summary>
public delegate void BeldeToGetChallengeListRes(bool res, List<BeldeToData> mobDatas);
