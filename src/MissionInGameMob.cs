/// <summary>
/// Mission which lives in game events.
/// </summary>
public class MissionInGameMob : MissionInGame
{
    /// <summary>
    /// Name of the mission
    /// </summary>
    public string mobName = string.Empty;

    /// <summary>
    /// The configured mobName is returned as the mission name in place of the base name.
    /// </summary>
    public override string GetName()
    {
        return mobName;
    }
}
