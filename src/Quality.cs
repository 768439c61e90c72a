/// <summary>
/// Quality tiers are spaced ten apart, from LOW at 10 to ULTRA at 40, so they compare in order.
/// </summary>
public enum Quality
{
    LOW = 10,
    STANDARD = 20,
    HIGH = 30,
    ULTRA = 40
}
