using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads fields of a decoded MiniJSON table and writes fields into a string dictionary for
/// MiniJSON.jsonEncode. Serialize writes every value as text, so the readers take numbers,
/// numeric text and bools alike, and nested JSON as a table or as encoded text. A null table or a
/// missing key gives the default.
/// </summary>
public class MiniJSONUtils
{
	public static int GetInt32(Hashtable ht, string key)
	{
		return GetInt32(ht, key, 0);
	}

	public static int GetInt32(Hashtable ht, string key, int defaultValue)
	{
		object value = GetValue(ht, key);
		if (value == null)
			return defaultValue;
		if (value is bool)
			return (bool)value ? 1 : 0;
		if (value is string)
		{
			int i;
			if (int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				return i;
			double d;
			if (!double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return defaultValue;
			value = d;
		}
		try
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static string GetString(Hashtable ht, string key, string defaultValue)
	{
		object value = GetValue(ht, key);
		if (value == null)
			return defaultValue;
		if (value is string)
			return (string)value;
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public static bool GetBool(Hashtable ht, string key)
	{
		return GetBool(ht, key, false);
	}

	/// <summary>
	/// true, "true" and nonzero numbers or numeric text are true; false, "false" and 0 are false.
	/// </summary>
	public static bool GetBool(Hashtable ht, string key, bool defaultValue)
	{
		object value = GetValue(ht, key);
		if (value == null)
			return defaultValue;
		if (value is bool)
			return (bool)value;
		if (value is string)
		{
			string s = ((string)value).Trim();
			if (string.Compare(s, "true", StringComparison.OrdinalIgnoreCase) == 0)
				return true;
			if (string.Compare(s, "false", StringComparison.OrdinalIgnoreCase) == 0)
				return false;
			double d;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d != 0;
			return defaultValue;
		}
		try
		{
			return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	/// <summary>
	/// The nested object, given as a table or as JSON text; null if missing or not an object.
	/// </summary>
	public static Hashtable GetJson(Hashtable ht, string key)
	{
		object value = GetValue(ht, key);
		if (value is string)
			value = MiniJSON.jsonDecode((string)value);
		return value as Hashtable;
	}

	public static ArrayList GetArrayList(Hashtable ht, string key, ArrayList defaultValue)
	{
		object value = GetValue(ht, key);
		if (value is string)
			value = MiniJSON.jsonDecode((string)value);
		ArrayList list = value as ArrayList;
		return list != null ? list : defaultValue;
	}

	public static void SetInt32(Dictionary<string, string> dict, string key, int value)
	{
		dict[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public static void SetString(Dictionary<string, string> dict, string key, string value)
	{
		dict[key] = value;
	}

	/// <summary>
	/// Stores the nested dictionary as its encoded JSON text.
	/// </summary>
	public static void SetJson(Dictionary<string, string> dict, string key, Dictionary<string, string> value)
	{
		dict[key] = MiniJSON.jsonEncode(value);
	}

	public static void SetInt32IfNotDefault(Dictionary<string, string> dict, string key, int value)
	{
		SetInt32IfNotDefault(dict, key, value, 0);
	}

	public static void SetInt32IfNotDefault(Dictionary<string, string> dict, string key, int value, int defaultValue)
	{
		if (value != defaultValue)
			SetInt32(dict, key, value);
	}

	/// <summary>
	/// Only true is written, as "1"; false is the default and is left out.
	/// </summary>
	public static void SetBoolIfNotDefault(Dictionary<string, string> dict, string key, bool value)
	{
		if (value)
			dict[key] = "1";
	}

	public static void SetStringIfNotDefault(Dictionary<string, string> dict, string key, string value, string defaultValue)
	{
		if (value != defaultValue)
			SetString(dict, key, value);
	}

	private static object GetValue(Hashtable ht, string key)
	{
		if (ht == null || !ht.ContainsKey(key))
			return null;
		return ht[key];
	}
}
