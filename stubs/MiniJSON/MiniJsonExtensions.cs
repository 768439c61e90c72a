// Stand-in for MiniJSON's MiniJsonExtensions: JSON text to a Hashtable or ArrayList (null if it is not one).
using System.Collections;

public static class MiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		return MiniJSON.jsonDecode(json) as Hashtable;
	}

	public static ArrayList arrayListFromJson(this string json)
	{
		return MiniJSON.jsonDecode(json) as ArrayList;
	}
}
