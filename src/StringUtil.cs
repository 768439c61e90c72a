using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Text helpers: base64 for server fields and saved data, byte replies to text, enum names and
/// number display.
/// </summary>
public class StringUtil
{
	public static string EncodeTo64(string toEncode)
	{
		return EncodeTo64(Encoding.UTF8.GetBytes(toEncode));
	}

	public static string EncodeTo64(byte[] toEncode)
	{
		return Convert.ToBase64String(toEncode);
	}

	public static string DecodeFrom64(string encodedData)
	{
		return Encoding.UTF8.GetString(DecodeFrom64ToByteArray(encodedData));
	}

	public static byte[] DecodeFrom64ToByteArray(string encodedData)
	{
		return Convert.FromBase64String(encodedData);
	}

	/// <summary>
	/// Server replies and saved JSON are plain ASCII; UTF-8 reads those the same. Null gives null.
	/// </summary>
	public static string ASCIIGetString(byte[] bytes)
	{
		if (bytes == null)
			return null;
		return Encoding.UTF8.GetString(bytes);
	}

	public static string FromDateToString(DateTime date)
	{
		return date.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public static bool EnumEquals(Enum value, string name, bool ignoreCase)
	{
		return string.Compare(value.ToString(), name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0;
	}

	/// <summary>
	/// Groups thousands with commas: 1234567 gives "1,234,567".
	/// </summary>
	public static string FormatNumbers(int number)
	{
		return number.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The int value of the enum member named value, or defaultValue if there is none.
	/// </summary>
	public static int GetEnumValueFromString(Type enumType, string value, int defaultValue, bool ignoreCase)
	{
		foreach (string name in Enum.GetNames(enumType))
		{
			if (string.Compare(name, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0)
				return Convert.ToInt32(Enum.Parse(enumType, name));
		}
		return defaultValue;
	}

	/// <summary>
	/// Sorts in place, ordinal, so the order is the same on every device.
	/// </summary>
	public static void SortStringArray(string[] array)
	{
		if (array != null)
			Array.Sort(array, StringComparer.Ordinal);
	}
}
