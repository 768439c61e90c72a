/// <summary>
/// Result of a receipt check: res tells the check completed; isValid is the server's verdict.
/// </summary>
public delegate void ReceiptValidatorRes(bool res, bool isValid);
