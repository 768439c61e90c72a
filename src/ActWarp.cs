/// <summary>
/// A warp boost (a pick-up, the early start or a perk): rushes down the middle of the track at the
/// warp's speed until its time is over.
/// </summary>
public class ActWarp : AvatarAction
{
	public ActWarp(Avatar avatar) : base(ActionCode.WARP, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.warpHit = false;
		flags.exitWarp = false;
		flags.warpTime = 0f;
		MissionEventFactory.DispatchMissionEvent("warpused", 1);
	}

	public override void OnUpdate(float dt)
	{
		flags.warpTime += dt;
		TrackChunkHitInfo hit = physics.lastChunkBelowHitInfo;
		float toMiddle = physics.IsOverTrack() ? -hit.pathTangetDistance : 0f;
		physics.Move(dt, flags.warpSpeed, flags.warpSpeed * 2f, toMiddle, attributes.SideAcceleration);
		if (flags.warpTime >= flags.warpDuration)
		{
			flags.exitWarp = true;
		}
	}

	public override void OnExit(ActionCode to)
	{
		flags.exitWarp = false;
		flags.warpTime = 0f;
		flags.warpEarlyStart = false;
	}
}
