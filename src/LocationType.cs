/// <summary>
/// Location codes start at 5000 (0x1388) for FrozenLane, so IcyCaves is 5001 and DangerCliffs is
/// 5002, while None is -1.
/// </summary>
public enum LocationType
{
    None = -1,
    FrozenLane = 0x1388,
    IcyCaves,
    DangerCliffs
}
