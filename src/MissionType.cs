/// <summary>
/// Mission goal kinds are numbered by position, from None at 0 to FieldKick at 36. Because no value
/// is set explicitly, inserting a member in the middle shifts every later value by one.
/// </summary>
public enum MissionType
{
    None,
    CollectItem,
    EquipVehicle,
    SurviveWeather,
    AirTime,
    NoAccidentsDistance,
    TrapTriggered,
    ReachDistance,
    ActionJump,
    ActionDoubleJump,
    ActionSlalom,
    ActionStomp,
    CollectSkullies,
    CollectSkulliesCombo,
    ReachAdrenalineMultiplier,
    HoldAdrenalineMultiplier,
    HitEskimo,
    SmashEskimo,
    NearMiss,
    SprintDistance,
    DestroyItem,
    TravelDistanceVehicle,
    UseWarp,
    TravelDistanceWarp,
    CollectSkulliesTreasureCave,
    KillNpcs,
    UseShield,
    UseSafetySpring,
    SurviveTime,
    UseResurrect,
    GetLuckyBreak,
    RailGrindDistance,
    ReaperCloseDistance,
    LeaveEskimoBehind,
    ScorePoints,
    CollectSkulliesOnAir,
    FieldKick
}
