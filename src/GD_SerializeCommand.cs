/*
 * Turns a GameData into a Hashtable of plain values and lists and hands it to OnSuccess; nothing
 * is stored or sent here. Flags become 1 or 0, dates become invariant strings, and items, missions
 * and mobs become lists of small tables keyed by id, the form GD_MergeCommand reads back. A
 * failure is logged and ends in OnError with a generic message.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;

public class GD_SerializeCommand : GD_Command<GameData> {

    private Action<object> OnSuccess;
    private Action<string> OnError;

    public GD_SerializeCommand(GameData gd, Action<object> onSuccess, Action<string> onError) : base(gd) {
        this.OnSuccess = onSuccess;
        this.OnError = onError;
    }

    /// <summary>
    /// Builds the table GD_DeserializeCommand reads: the same keys, with dates as invariant
    /// round-trip strings.
    /// </summary>
    protected override void OnExecute(GameData gd) {
        try {
            Hashtable data = new Hashtable();
            data["PendingEarning"] = gd.PendingEarning;
            // Stored as 1 or 0 rather than a bool, like the other flags in the table.
            data["PendingEarningHardCash"] = gd.PendingEarningHardCash ? 1 : 0;
            data["PlayerSoftCash"] = gd.PlayerSoftCash;
            data["PlayerHardCash"] = gd.PlayerHardCash;
            // The pending cash actions are written next to the balances; the merge adds them to
            // the server balance.
            data["PlayerSoftCashAction"] = gd.SoftCashAction.Cash;
            data["PlayerHardCashAction"] = gd.HardCashAction.Cash;
            data["Level"] = gd.Level;
            data["CurrentXP"] = gd.CurrentXP;
            data["Highscore"] = gd.Highscore;
            data["HighscoreSent"] = gd.HighscoreSent;
            data["Percent"] = gd.Percent;

            ArrayList purchaseItemList = new ArrayList();
            foreach (GameData.ItemData idata in gd.PurchasedItems) {
                Hashtable purchaseItem = new Hashtable();
                purchaseItem["id"] = idata.Id;
                purchaseItem["upgrades"] = idata.Upgrade;
                purchaseItem["count"] = idata.Count;
                // The key is written only for items with a pending consumable action; the merge
                // checks that key's presence before it adjusts the count.
                if (gd.ConsumableActions.ContainsKey(idata.Id)) {
                    purchaseItem["ConsumableActionCount"] = gd.ConsumableActions[idata.Id].Count;
                }
                purchaseItemList.Add(purchaseItem);
            }
            data["PurchasedItems"] = purchaseItemList;

            data["LastTwitterDate"] = DateToString(gd.LastTwitterDate);
            data["LastFacebookDate"] = DateToString(gd.LastFacebookDate);
            data["LastDailyReward"] = DateToString(gd.LastDailyReward);
            data["ConsecutiveDays"] = gd.ConsecutiveDays;
            data["BonusCap"] = gd.BonusCap;

            // With no mission list the key is left out entirely, which is what the merge checks
            // for before it takes a server mission set.
            if (gd.ActiveMissionProgress != null) {
                ArrayList activeMissionList = new ArrayList();
                foreach (GameData.MissionProgress mp in gd.ActiveMissionProgress) {
                    Hashtable activeMission = new Hashtable();
                    // A null slot still adds an empty table, so the missions keep their positions
                    // in the list.
                    if (mp != null) {
                        activeMission["id"] = mp.id;
                        activeMission["difficulty"] = mp.difficulty;
                        activeMission["iteration"] = mp.iteration;
                        activeMission["progress"] = mp.progress;
                        activeMission["percent"] = mp.percent;
                    }
                    activeMissionList.Add(activeMission);
                }
                data["ActiveMissions"] = activeMissionList;
            }

            // A new ArrayList, so later changes to the list in GameData do not reach the
            // serialized table.
            data["CompletedMissions"] = new ArrayList(gd.CompletedMissions);
            data["MissionsIteration"] = gd.MissionsIteration;

            ArrayList completedMobList = new ArrayList();
            foreach (GameData.CompletedMob mob in gd.CompletedMobs) {
                Hashtable completedMob = new Hashtable();
                completedMob["id"] = mob.id;
                completedMob["end"] = mob.end;
                // Written as 1 or 0, which MergeMobs reads back with a nonzero test.
                completedMob["removed"] = mob.removed ? 1 : 0;
                completedMobList.Add(completedMob);
            }
            data["CompletedMobs"] = completedMobList;

            data["VersusSinglePlayerStage"] = gd.VersusSinglePlayerStage;
            data["LastPlayedMultiplayerMatchesCountResetDate"] = DateToString(gd.LastPlayedMultiplayerMatchesCountResetDate);
            data["PlayedMultiplayerMatchesCount"] = gd.PlayedMultiplayerMatchesCount;
            data["MaxMultiplayerMatchesPerDay"] = gd.MaxMultiplayerMatchesPerDay;
            data["MultiplayerMatchCostInGems"] = gd.MultiplayerMatchCostInGems;

            // The callback gets the finished table only when every field has been read without an
            // exception.
            if (OnSuccess != null)
                OnSuccess(data);

        } catch (Exception e) {
            Debug.LogError("[GD_SerializeCommand] Error serializing GameData: " + e.Message);
            if (OnError != null)
                OnError("[GD_SerializeCommand] Error serializing GameData...");
        }
    }

    private static string DateToString(DateTime date) {
        // The "o" round-trip format with the invariant culture is what the merge parses back with
        // DateTime.Parse, regardless of the device's locale.
        return date.ToString("o", CultureInfo.InvariantCulture);
    }
}
