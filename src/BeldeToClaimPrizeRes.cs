/// <summary>
/// Result of BeldeToManager.ClaimPrize: success and what the server says about the prize.
/// </summary>
public delegate void BeldeToClaimPrizeRes(bool res, BeldeToClaimPrize claimPrizeData);
