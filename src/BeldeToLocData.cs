/// <summary>
/// Title and description text for one challenge language.
/// </summary>
public class BeldeToLocData
{
	public BeldeToChallengeLanguage LanguageId;

	public string Title;

	public string Description;
}
