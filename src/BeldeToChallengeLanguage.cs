/// <summary>
/// Language of one localised text of a challenge; the same languages as BeldeToLanguage.
/// </summary>
public enum BeldeToChallengeLanguage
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
