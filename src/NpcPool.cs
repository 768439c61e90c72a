/*
 * Keeps inactive NPC avatars for reuse. Initialize instantiates poolSize copies of every prefab,
 * parents them under the pool and deactivates them, so 3 prefabs at the default size of 2 give 6
 * avatars. GetRandomNpc draws one at random and activates it unless its type is disabled.
 * ReturnNpc resets, deactivates and re-adds an avatar that NpcManager hands back.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcPool : MonoBehaviorSingleton<NpcPool>
{
    public GameObject[] npcPrefabs;
    public int poolSize = 2;

    private List<NpcAvatar> pool = new List<NpcAvatar>();

    protected override void Initialize()
    {
        for (int i = 0; i < npcPrefabs.Length; i ++)
        {
            for (int j = 0; j < poolSize; j ++)
            {
                // Each prefab must carry an NpcAvatar component on its root object.
                NpcAvatar avatar = ((GameObject)Instantiate(npcPrefabs[i], Vector3.zero, Quaternion.identity)).GetComponent<NpcAvatar>();
                avatar.gameObject.transform.parent = this.transform;
                avatar.Initialize();
                avatar.gameObject.SetActive(false);
                pool.Add(avatar);
            }
        }
    }

    public void ReturnNpc(NpcAvatar npcAvatar)
    {
        npcAvatar.Reset(true, true);
        npcAvatar.gameObject.SetActive(false);
        pool.Add(npcAvatar);
    }

    public NpcAvatar GetRandomNpc()
    {
        if (pool.Count == 0)
        {
            return null;
        }
        // The integer overload excludes the upper bound, so the index is anywhere from 0 to
        // Count-1.
        NpcAvatar npc = pool[Random.Range(0, pool.Count)];
        // Only one draw is made: a disabled type returns null even when allowed ones remain, and
        // that avatar stays in the pool.
        if (!IgnoreNpcType(npc.npcType))
        {
            pool.Remove(npc);
            npc.gameObject.SetActive(true);
            return npc;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns true outright when the mode allows no NPCs. Otherwise, difficulty flags can disable
    /// the double and bomb types, and in Mob mode the mission requirements can disable any of the
    /// four types; a single set flag is enough.
    /// </summary>
    private bool IgnoreNpcType(NpcType npcType)
    {
        if (!GameModeManager.AllowCreateNpcs())
        {
            return true;
        }
        bool ignore = false;
        switch (npcType)
        {
            case NpcType.EskimoDouble:
                ignore |= !MonoBehaviorSingleton<DifficultyParameters>.Instance.GetParametersByDifficulty().enableNpcDoubleSpear;                
                break;
            case NpcType.EskimoBombs:
                ignore |= !MonoBehaviorSingleton<DifficultyParameters>.Instance.GetParametersByDifficulty().enableNpcBombCarrier;
                break;                        
        }

        if(GameModeManager.GetMode() == GameMode.Mob)
        {
            switch (npcType)
            {
                case NpcType.Eskimo:
                    ignore |= MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.DisableNpcSingleEskimo;
                    break;
                case NpcType.EskimoDouble:
                    ignore |= MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.DisableNpcDoubleEskimo;
                    break;
                case NpcType.EskimoCarrier:
                    ignore |= MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.DisableNpcEskimoCarrier;
                    break;
                case NpcType.EskimoBombs:
                    ignore |= MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.DisableNpcEskimoBombs;
                    break;
            }
        }

        return ignore;
    }
}
