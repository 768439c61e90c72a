// Stand-in for the MiniJSON library (Prime31-style): jsonDecode/jsonEncode/lastDecodeSuccessful over System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// jsonDecode gives Hashtable (objects), ArrayList (arrays), double (numbers), string, bool or
/// null; text that is not JSON gives null and lastDecodeSuccessful() false. Trailing commas are
/// accepted. jsonEncode writes dictionaries, lists, strings, numbers and bools; characters outside
/// ASCII are written as \u escapes.
/// </summary>
public class MiniJSON
{
	private static bool lastDecode = true;

	private static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true };

	public static object jsonDecode(string json)
	{
		lastDecode = false;
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				object result = ToObject(doc.RootElement);
				lastDecode = true;
				return result;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		StringBuilder sb = new StringBuilder();
		WriteValue(json, sb);
		return sb.ToString();
	}

	public static bool lastDecodeSuccessful()
	{
		return lastDecode;
	}

	private static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable ht = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					ht[p.Name] = ToObject(p.Value);
				return ht;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static void WriteValue(object value, StringBuilder sb)
	{
		if (value == null)
			sb.Append("null");
		else if (value is string || value is char)
			WriteString(value.ToString(), sb);
		else if (value is bool)
			sb.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(entry.Key.ToString(), sb);
				sb.Append(':');
				WriteValue(entry.Value, sb);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteValue(item, sb);
			}
			sb.Append(']');
		}
		else if (value is Enum)
			sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
		else if (value is float)
			sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		else if (value is double)
			sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		else if (value is IConvertible && value.GetType().IsPrimitive || value is decimal)
			sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		else
			WriteString(value.ToString(), sb);
	}

	private static void WriteString(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < 0x20 || c > 0x7e)
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}
