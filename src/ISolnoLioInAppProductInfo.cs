using System.Collections.Generic;

/// <summary>
/// Delivers store product details as a list of SolnoLioProductInfo entries.
/// </summary>
public delegate void ISolnoLioInAppProductInfo(List<SolnoLioProductInfo> productInfo);
