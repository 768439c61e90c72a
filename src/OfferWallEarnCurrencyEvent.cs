/// <summary>
/// Game event whose name is always NAME and which carries the integer currency amount given to its
/// constructor.
/// </summary>
public class OfferWallEarnCurrencyEvent : GameEvent
{
	public const string NAME = "OfferWallEarnCurrencyEvent";
	
	public int currencyValue;
	
	public OfferWallEarnCurrencyEvent(int currencyValue)
	{
		name = NAME;
		this.currencyValue = currencyValue;
	}
}
