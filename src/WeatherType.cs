/// <summary>
/// Lists weather kinds, meteor, lightning and blizzard, with None at 0.
/// </summary>
public enum WeatherType
{
    None,
    Meteor,
    Lightning,
    Blizzard
}
