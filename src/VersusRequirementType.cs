/// <summary>
/// Lists versus requirement kinds, each a player level or a gear level, with None at 0.
/// </summary>
public enum VersusRequirementType
{
    None,
    PlayerLevel,
    SnowballLevel,
    JetpackLevel,
    SnowmobileLevel,
    MagnetLevel,
    LuckLevel,
    WarpDriveLevel
}
