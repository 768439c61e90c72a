using UnityEngine;

/// <summary>
/// Base of the avatar's animation drivers: the avatar calls UpdateAnimation once a frame.
/// </summary>
public class AvatarAnimation : MonoBehaviour
{
	[HideInInspector]
	public Avatar avatar;

	public virtual void Initialize(Avatar avatar)
	{
		this.avatar = avatar;
	}

	public virtual void UpdateAnimation()
	{
	}
}
