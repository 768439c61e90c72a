public class EvnPortalEnterEnd : IEvent
{
	public EvnPortalEnterEnd() : base(EventCode.EVN_PORTAL_ENTER_END)
	{
	}

	public override bool Check()
	{
		// The track manager has moved the avatar into the portal's path.
		return MonoBehaviorSingleton<TrackManager>.Instance.EnterPortalCompleted;
	}
}
