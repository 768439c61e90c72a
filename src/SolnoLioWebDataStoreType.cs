/// <summary>
/// The cloud store that keeps the saved game on a platform (SolnoLioConfig.webDS*).
/// </summary>
public enum SolnoLioWebDataStoreType
{
	DISABLED,
	ICLOUD,
	GPGS
}
