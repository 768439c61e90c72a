/// <summary>
/// Maps each language to a short code, with every language not listed mapping to "en", and maps
/// codes back to languages. GetLanguage returns the first enum value, in GetValues order, whose
/// code matches. So "en" gives the first value that maps to "en", and an unknown string gives
/// DEFAULT.
/// </summary>
public class BeldeToLanguageUtil
{
	public static string GetLanguageString(BeldeToLanguage language)
	{
		switch (language)
		{
		case BeldeToLanguage.SPANISH:
			return "sp";
		case BeldeToLanguage.PORTUGUESE:
			return "pt";
		case BeldeToLanguage.FRENCH:
			return "fr";
		case BeldeToLanguage.GERMAN:
			return "de";
		case BeldeToLanguage.ITALIAN:
			return "it";
		case BeldeToLanguage.KOREAN:
			return "ko";
		case BeldeToLanguage.JAPANESE:
			return "jp";
		case BeldeToLanguage.CHINESE:
			return "cn";
		default:
			return "en";
		}
	}

	/// <summary>
	/// The language whose code (GetLanguageString) is languageString; DEFAULT for any other.
	/// </summary>
	public static BeldeToLanguage GetLanguage(string languageString)
	{
		foreach (BeldeToLanguage language in System.Enum.GetValues(typeof(BeldeToLanguage)))
		{
			if (GetLanguageString(language) == languageString)
			{
				return language;
			}
		}
		return BeldeToLanguage.DEFAULT;
	}
}
