/*
 * Spawns pooled NPC avatars during play, up to a cap that Initialize picks by quality level, and
 * hands them back to NpcPool on death or Reset. Update spawns only while the player avatar is
 * alive, no portal, tutorial or introduction is active, and more than 1 s of play time has passed.
 * Even then it spawns at most once per minTimeBetweenNpcs. activeNpcs holds the NPCs currently out
 * of the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcManager : MonoBehaviorSingleton<NpcManager> {

    private const float STARTUP_DELAY = 1f;

    public int numberOfNpcsLowQuality = 1;
    public int numberOfNpcsHighQuality = 2;
    public float minTimeBetweenNpcs = 3f;

    private float lastNpcSpawnTime = 0;
    private List<NpcAvatar> activeNpcs = new List<NpcAvatar>();

    /// <summary>
    /// Stays 0 until Initialize runs, so Update spawns nothing before then.
    /// </summary>
    private int numberOfNpcs = 0;

    protected override void Initialize()
    {
        if (QualityManager.GetQuality() == Quality.LOW)
        {
            numberOfNpcs = numberOfNpcsLowQuality;
        }
        else
        {
            numberOfNpcs = numberOfNpcsHighQuality;
        }
    }

    // Update is called once per frame
	public void Update () {

        if (CharHelper.GetAvatarAlive() && 
            !MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal &&
            !MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive &&
            !MonoBehaviorSingleton<IntroductionManager>.Instance.IsIntroductionActive() && 
            (GameLogic.PlayTime > STARTUP_DELAY))
        {
            // In that Mob mission the time gap is skipped, so a free slot is refilled on the next
            // frame.
            if (Time.time > lastNpcSpawnTime + minTimeBetweenNpcs ||
                   (GameModeManager.GetMode() == GameMode.Mob && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Mission.MissionType == MissionType.LeaveEskimoBehind)) //<--- it's a fail safe if the total lost eskimos is too slow and the player got almost there
            {
                if (activeNpcs.Count < numberOfNpcs)
                {
                    // The timer moves only on success, so a failed spawn (no position or no NPC)
                    // is retried next frame.
                    if (AddNpc() != null)
                        lastNpcSpawnTime = Time.time;
                }
            }
        }
	}

    public void Reset()
    {
        // Iterates backwards because RemoveNpc shrinks the list on each pass.
        for (int i = activeNpcs.Count - 1; i >= 0; i--)
        {
            RemoveNpc(activeNpcs[i]);
        }
    }

    private NpcAvatar AddNpc()
    {
        Vector3 position;
        Quaternion rotation;
        if (GetValidRandomNpcPosition(out position, out rotation))
        {
            return AddNpc(position, rotation);
        }
        else
        {
            return null;
        }
    }

    private NpcAvatar AddNpc(Vector3 position, Quaternion rotation)
    {
        // Null when the pool is empty or the drawn type is disabled; nothing is added then.
        NpcAvatar npc = NpcPool.Instance.GetRandomNpc();
        if (npc)
        {
            npc.trans.position = position;
            npc.trans.rotation = rotation;
            npc.Reset(true, true);
            activeNpcs.Add(npc);
        }
        return npc;
    }

    private void RemoveNpc(NpcAvatar npc)
    {
        activeNpcs.Remove(npc);
        NpcPool.Instance.ReturnNpc(npc);
    }

    public void OnNpcDied(NpcAvatar npc)
    {
        RemoveNpc(npc);
    }

    /// <summary>
    /// Always uses the start position of the current path's last chunk; returns false only when
    /// there is no chunk, leaving position and rotation at their defaults.
    /// </summary>
    private bool GetValidRandomNpcPosition(out Vector3 position, out Quaternion rotation)
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;

        TrackChunkBehavior randomChunk = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior();

        if (randomChunk != null)
        {
            TrackChunk chunk = randomChunk.chunk;
            MonoBehaviorSingleton<TrackManager>.Instance.GetStartPosition(chunk, out position, out rotation);
            return true;
        }
        return false;
    }
}
