using UnityEngine;

/// <summary>
/// Finds the player's avatar in the run's scene and answers for it: the other parts ask here for
/// the avatar, its flags, whether it is alive, where it is and what it does. Outside a run (no
/// avatar in the scene) the answers are null, false and zero.
/// </summary>
public class CharHelper : MonoBehaviorSingleton<CharHelper>
{
	public PlayerAvatar avatar;

	protected override void Initialize()
	{
		if (avatar == null)
		{
			avatar = FindObjectOfType(typeof(PlayerAvatar)) as PlayerAvatar;
		}
		if (avatar != null && !avatar.Initialized)
		{
			avatar.Initialize();
		}
	}

	public static bool Available
	{
		get { return IsAvailable() && Instance.avatar != null; }
	}

	public static PlayerAvatar GetAvatar()
	{
		return Available ? Instance.avatar : null;
	}

	public static AvatarFlags GetAvatarFlags()
	{
		PlayerAvatar player = GetAvatar();
		return player != null ? player.flags : null;
	}

	public static bool GetAvatarAlive()
	{
		PlayerAvatar player = GetAvatar();
		return player != null && player.Alive;
	}

	public static Vector3 GetAvatarPosition()
	{
		PlayerAvatar player = GetAvatar();
		return player != null ? player.trans.position : Vector3.zero;
	}

	public static ActionCode GetAvatarState()
	{
		PlayerAvatar player = GetAvatar();
		return player != null && player.avatarStateMachine != null ? player.avatarStateMachine.GetCurrentState() : ActionCode.NONE;
	}

	/// <summary>
	/// Dresses the avatar again after the accessories changed.
	/// </summary>
	public void Rebuild()
	{
		if (avatar != null)
		{
			MonoBehaviorSingleton<CharBuilder>.Instance.Dress(avatar.avatarGameObject.transform);
		}
	}
}
