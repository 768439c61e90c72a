/// <summary>
/// Brake in the air: dives straight down onto the track.
/// </summary>
public class ActStomping : AvatarAction
{
	public ActStomping(Avatar avatar) : base(ActionCode.STOMPING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.Jump(-attributes.StompSpeed);
		MissionEventFactory.DispatchMissionEvent("actionstomp", 1);
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
