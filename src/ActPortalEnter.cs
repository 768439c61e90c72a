/// <summary>
/// Rode into a portal: the track manager moves the avatar onto the portal's own path.
/// </summary>
public class ActPortalEnter : AvatarAction
{
	public ActPortalEnter(Avatar avatar) : base(ActionCode.PORTAL_ENTER, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.portalEnterHit = false;
		MonoBehaviorSingleton<TrackManager>.Instance.EnterPortal();
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
