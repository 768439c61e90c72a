using UnityEngine;

/// <summary>
/// The recorded rider died here: the ghost dies too, falls as a ragdoll and loses its arrow; the
/// recording ends with it. A reset brings the ghost back (GhostAvatar.OnReset).
/// </summary>
public class ActGhostDead : AvatarAction
{
	public ActGhostDead(Avatar avatar) : base(ActionCode.DEAD, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		avatar.Kill((int)AvatarDeathType.Obstacle);
		GhostAvatar ghost = avatar as GhostAvatar;
		if (ghost == null)
		{
			return;
		}
		if (ghost.ghostArrow)
		{
			ghost.ghostArrow.SetActive(false);
		}
		if (ghost.ragdoll)
		{
			ghost.ragdoll.EnableRagdoll(physics.velocity);
		}
	}
}
