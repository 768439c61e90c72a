/// <summary>
/// A time mission step ("airtime", "survivetime", "adrenalinetime"), in whole seconds: total is the
/// run's time so far, partial the time since the last event of this name.
/// </summary>
public class MissionTimeEvent : GameEvent
{
	public int total;
	public int partial;

	public MissionTimeEvent(string name, int total, int partial) : base(name)
	{
		this.total = total;
		this.partial = partial;
	}
}
