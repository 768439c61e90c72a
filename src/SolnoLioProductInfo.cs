/// <summary>
/// Data holder for a store product's id, price, title, description and currency symbol.
/// </summary>
public class SolnoLioProductInfo
{
    public string Id;
    public string Price;
    public string Title;
    public string Description;
    public string CurrencySymbol;
}
