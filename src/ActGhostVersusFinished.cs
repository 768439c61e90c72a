/// <summary>
/// The recorded rider crossed the finish line: the ghost has finished the race (its flags say when,
/// in race time) and its playback stops here.
/// </summary>
public class ActGhostVersusFinished : AvatarAction
{
	public ActGhostVersusFinished(Avatar avatar) : base(ActionCode.VERSUS_FINISHED, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.versusEndHit = true;
		flags.versusEndHitRaceTimeMs = (long)(GameLogic.RaceTime * 1000f);
		physics.velocity = UnityEngine.Vector3.zero;
	}
}
