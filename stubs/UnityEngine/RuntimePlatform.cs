// Stand-in for Unity's RuntimePlatform: the platforms the game checks for, plus LinuxPlayer, which the stand-in runs as.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		NaCl = 12,
		LinuxPlayer = 13,
		MetroPlayerX86 = 18,
		MetroPlayerX64 = 19,
		MetroPlayerARM = 20,
		WP8Player = 21,
		BB10Player = 22,
		BlackBerryPlayer = 22
	}
}
