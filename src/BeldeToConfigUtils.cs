/*
 * Matches free text against enum names by case-insensitive prefix. The text is shortened from the
 * end until a name starts with it, and the input or a default comes back when the match is
 * ambiguous or nothing matches.
 */
using System;

public class BeldeToConfigUtils {
	public static string GetClosestNonAmbiguousEnumName(string value, Type enumType) {
		string origValue = value;
		string upperValue = null;
		string approxMatch = null;
		
		string[] enumNames = Enum.GetNames(enumType);
		
		// With names OPEN then OPENED, "openx" finds nothing, is cut to "open" and returns OPEN
		// because the first match is exact; "ope" matches both and returns the original text.
		while(value.Length > 0) {
			upperValue = value.ToUpperInvariant();
			approxMatch = null;
			
			foreach(string name in enumNames) {
				if (name.ToUpperInvariant().StartsWith(upperValue)) {
					if (approxMatch == null) {
						approxMatch = name;
						
						if (name.ToUpperInvariant() == upperValue) {
							break;
						}
					}
					else {
						// A second name starting with the same text makes the match ambiguous, so
						// the search ends here without trimming further.
						return origValue;
					}
				}
			}
			
			if (approxMatch != null) {
				return approxMatch;
			}
			
			value = value.Substring(0, value.Length - 1);
		}
		
		return origValue;
	}
	
	public static T GetClosestNonAmbiguousEnum<T>(string value, T defaultValue) {
		string upperValue = null;
		T approxMatch;
		bool found;
		
		string[] enumNames = Enum.GetNames(typeof(T));
		
		while(value.Length > 0) {
			upperValue = value.ToUpperInvariant();
			found = false;
			approxMatch = defaultValue;
			
			foreach(string name in enumNames) {
				if (name.ToUpperInvariant().StartsWith(upperValue)) {
					if (!found) {
						found = true;
						approxMatch = (T)Enum.Parse(typeof(T), name);
						
						if (name.ToUpperInvariant() == upperValue) {
							break;
						}
					}
					else {
						return defaultValue;
					}
				}
			}
			
			if (found) {
				return approxMatch;
			}
			
			value = value.Substring(0, value.Length - 1);
		}
		
		return defaultValue;
	}
	
	public static T GetEnumFromValue<T>(int value, T defaultValue) {
		// The int is checked against the defined values of T, so T must be an enum with an int
		// underlying type; undefined values give defaultValue.
		if (Enum.IsDefined(typeof(T), value)) {
			return (T)((object)value);
		}
		else {
			return defaultValue;
		}
	}
};
