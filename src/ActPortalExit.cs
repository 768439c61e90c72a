/// <summary>
/// Rode out through the exit portal: the track manager puts the avatar back on the main path.
/// </summary>
public class ActPortalExit : AvatarAction
{
	public ActPortalExit(Avatar avatar) : base(ActionCode.PORTAL_EXIT, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.portalExitHit = false;
		MonoBehaviorSingleton<TrackManager>.Instance.ExitPortal();
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
