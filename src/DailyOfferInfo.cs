/*
 * Holds one daily offer parsed from a semicolon-separated string of date, length in days, discount
 * and item id, and reports whether the offer has expired.
 */
using System;

public class DailyOfferInfo {
	public DateTime date;
    public int offerLength;
    public int discount;
    public int itemId;
	public string dailyOfferString;
	
	
	///////////////////////////////////////////////
	///////////////////////////////////////////////
	#region Public Methods
	public DailyOfferInfo(string dailyOfferString) {
	
		// Expects "YYYYMMDD;length;discount;itemId"; any other field count gives the defaults
		// below, with itemId set to -2.
		string[] splittedString = dailyOfferString.Split(new char[]{';'});
		if (splittedString != null && splittedString.Length == 4) {
			int year = 0;
			int month = 0;
			int day = 0;
			if (splittedString[0].Length == 8) {
				year = Int32.Parse(splittedString[0].Substring(0, 4));
				month = Int32.Parse(splittedString[0].Substring(4, 2));
				day = Int32.Parse(splittedString[0].Substring(6, 2));
			}
			// If the first field is not eight characters, year, month and day stay 0 and this line
			// throws ArgumentOutOfRangeException.
			date = new DateTime(year, month, day);
			offerLength = Int32.Parse(splittedString[1]);
			discount = Int32.Parse(splittedString[2]);
			itemId = Int32.Parse(splittedString[3]);
		} else {
			date = DateTime.MinValue;
			offerLength = 0;
			discount = 0;
			itemId = -2;
		}

		this.dailyOfferString = dailyOfferString;
	}
	
	public DailyOfferInfo() {
		date = DateTime.MinValue;
		offerLength = 0;
		discount = 0;
		itemId = -2;
		
		// With date at DateTime.MinValue, this yields "1110;0;-2".
		dailyOfferString = string.Format("{0}{1}{2}0;0;-2", date.Year, date.Month, date.Day);
	}
	
	public DateTime expireDate {
		get {
			return date.AddDays(offerLength);
		}
	}
	
	public bool HasExpired() {
		DateTime now = DateTime.UtcNow;

		// For example, an offerLength of 3 expires three days after date at midnight. The
		// comparison is against UTC time, so date is treated as UTC.
		if (expireDate <= now) {
			return true;
		} else {
			return false;
		}
	}
	#endregion
}
