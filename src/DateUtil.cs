using System;
using System.Globalization;

/// <summary>
/// Dates as int seconds since 1970-01-01 (the server's format) and as "DD/MM/YYYY" text. The clock
/// value is taken as given (UtcNow stays UTC, Now stays local), so a round trip keeps it.
/// </summary>
public class DateUtil
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private const string DATE_FORMAT = "dd/MM/yyyy";

	public static int ConvertToInt32(DateTime date)
	{
		return (int)(date - epoch).TotalSeconds;
	}

	public static int ConvertToInt32(string date)
	{
		return ConvertToInt32(DateTime.ParseExact(date.Trim(), new string[] { DATE_FORMAT, "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None));
	}

	public static DateTime ConvertToDateTime(int date)
	{
		return epoch.AddSeconds(date);
	}

	public static string ConvertToString(DateTime date)
	{
		return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
	}

	public static string ConvertToString(int date)
	{
		return ConvertToString(ConvertToDateTime(date));
	}

	/// <summary>
	/// The first date after the given one that falls on dayOfWeek (a week later if it is that day).
	/// </summary>
	public static DateTime GetNextDateOfDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
	{
		int days = ((int)dayOfWeek - (int)date.DayOfWeek + 7) % 7;
		if (days == 0)
			days = 7;
		return date.Date.AddDays(days);
	}
}
