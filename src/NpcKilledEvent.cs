/// <summary>
/// An NPC killed by the player: hit (run into) or smashed (landed on).
/// </summary>
public class NpcKilledEvent : GameEvent
{
	public const string EVENT_ID = "npckilled";

	public enum KillType
	{
		Hit,
		Smash
	}

	public NpcType npcType;
	public KillType killType;

	public NpcKilledEvent(NpcType npcType, KillType killType) : base(EVENT_ID)
	{
		this.npcType = npcType;
		this.killType = killType;
	}
}
