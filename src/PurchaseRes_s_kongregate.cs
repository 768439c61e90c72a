/// <summary>
/// A purchase result callback that carries a success flag and the market item id.
/// </summary>
public delegate void PurchaseRes_s_kongregate(bool res, string marketId);
