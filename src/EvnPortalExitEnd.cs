public class EvnPortalExitEnd : IEvent
{
	public EvnPortalExitEnd() : base(EventCode.EVN_PORTAL_EXIT_END)
	{
	}

	public override bool Check()
	{
		// The track manager has put the avatar back on the main path.
		return MonoBehaviorSingleton<TrackManager>.Instance.ExitPortalCompleted;
	}
}
