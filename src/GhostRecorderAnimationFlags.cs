/// <summary>
/// What the recorded avatar was doing in a sample. Stored as an int, so it must stay within 32 bits.
/// AnythingSliding is not recorded: it is the mask of the flags that take the ghost out of sliding.
/// </summary>
[System.Flags]
public enum GhostRecorderAnimationFlags
{
	Sprinting = 1 << 0,
	Jumping = 1 << 1,
	DoubleJumping = 1 << 2,
	Stomping = 1 << 3,
	Braking = 1 << 4,
	OnFloor = 1 << 5,
	HitWall = 1 << 6,
	UsingJetpack = 1 << 7,
	HitSomething = 1 << 8,
	HitTrip = 1 << 9,
	HitRecovering = 1 << 10,
	EndRaceHit = 1 << 11,
	Dead = 1 << 12,
	AnythingSliding = Sprinting | Jumping | DoubleJumping | Braking | HitWall | UsingJetpack | EndRaceHit | Dead
}
