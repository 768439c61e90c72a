/// <summary>
/// Why the avatar died: Avatar.Kill takes it as an int (0 an obstacle, 3 the gore splat of a hard
/// landing); the death actions set the others.
/// </summary>
public enum AvatarDeathType
{
	None = -1,
	Obstacle = 0,
	KilledByReaper = 1,
	FallIntoAbyss = 2,
	Splat = 3,
	Lava = 4,
	Acid = 5
}
