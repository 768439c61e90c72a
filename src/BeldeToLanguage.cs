/// <summary>
/// Language a challenge's texts are asked for; BeldeToLanguageUtil gives the code the server takes.
/// </summary>
public enum BeldeToLanguage
{
	DEFAULT,
	SPANISH,
	PORTUGUESE,
	FRENCH,
	GERMAN,
	ITALIAN,
	KOREAN,
	JAPANESE,
	CHINESE
}
