/// <summary>
/// An NPC left behind by the player.
/// </summary>
public class NpcBehidEvent : GameEvent
{
	public const string EVENT_ID = "npcbehind";

	public NpcType npcType;

	public NpcBehidEvent(NpcType npcType) : base(EVENT_ID)
	{
		this.npcType = npcType;
	}
}
