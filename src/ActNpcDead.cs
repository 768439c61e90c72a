using UnityEngine;

/// <summary>
/// A racer's death: it stops, and after the death time it leaves the run.
/// </summary>
public class ActNpcDead : AvatarAction
{
	private bool gone;

	public ActNpcDead(Avatar avatar) : base(ActionCode.DEAD, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		gone = false;
		flags.dead = true;
		physics.velocity = Vector3.zero;
	}

	public override void OnUpdate(float dt)
	{
		physics.Integrate(dt, true);
		if (!gone && ActionTime >= attributes.DeathTime)
		{
			gone = true;
			NpcAvatar npc = avatar as NpcAvatar;
			if (npc != null)
			{
				npc.Died();
			}
		}
	}
}
