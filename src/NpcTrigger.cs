using UnityEngine;

public class NpcTrigger : MonoBehaviour
{
    public Avatar avatar;

    /// <summary>
    /// Touching the player kills this racer, not the player: run into (Hit), or landed on from the
    /// air (Smash).
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        PlayerAvatar player = other.GetComponent<PlayerAvatar>();
        if (player)
        { 
            avatar.Kill(0);
            GameEventDispatcher.Dispatch(this, new NpcKilledEvent(((NpcAvatar)avatar).npcType, player.physics.IsOnFloor() ? NpcKilledEvent.KillType.Hit : NpcKilledEvent.KillType.Smash));
        }
    }
}
