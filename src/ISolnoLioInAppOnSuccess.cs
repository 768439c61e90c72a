/// <summary>
/// A purchase success callback that carries the product id, a receipt string and a quantity.
/// </summary>
public delegate void ISolnoLioInAppOnSuccess(string productId, string receipt, int quantity);
