/*
 * Merges a server save table with the local one into a new table and hands it to OnSuccess; the
 * GameData passed in is left untouched. OnExecute starts from a copy of the local table and
 * overwrites each synced key by a rule: summed cash, the further progress, later dates, and lists
 * joined by id through MergeItems, MergeMobs and AddMissing, which find matches with FindById. Int
 * and Date read a missing key as zero and as the earliest date, so an absent value loses to the
 * other side. Any exception, such as a side that is not a Hashtable or a date string that will not
 * parse, ends in OnError with no result.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;

public class GD_MergeCommand : GD_Command<GameData> {

    private Action<object> OnSuccess;
    private Action<string> OnError;
    /// <summary>
    /// Both sides are expected to be Hashtables; the casts in OnExecute throw otherwise, and the
    /// catch turns that into OnError.
    /// </summary>
    private object server;
    private object local;

    public GD_MergeCommand(GameData gd, object server, object local, Action<object> onSuccess, Action<string> onError) : base(gd) {
        this.OnSuccess = onSuccess;
        this.OnError = onError;
        this.server = server;
        this.local = local;
    }

    /// <summary>
    /// The server copy is the synced state and the local table adds what is not synced yet: cash
    /// is the server's plus the local cash actions, an item's count the server's plus its local
    /// consumable action. Lists are joined by id, and progress keeps the further side. The local
    /// action values are kept, so ClearActions can take them off once the merge is written.
    /// </summary>
    protected override void OnExecute(GameData gd) {
        try {
            Hashtable s = (Hashtable)server;
            Hashtable l = (Hashtable)local;
            // Starting from the local table keeps every key no rule below touches, such as the
            // pending earnings and the cash action values.
            Hashtable merged = new Hashtable(l);

            // Example: server 100 plus a local action of -30 gives 70; server 20 plus -50 would be
            // -30 and is clamped to 0.
            merged["PlayerSoftCash"] = Math.Max(0, Int(s, "PlayerSoftCash") + Int(l, "PlayerSoftCashAction"));
            merged["PlayerHardCash"] = Math.Max(0, Int(s, "PlayerHardCash") + Int(l, "PlayerHardCashAction"));

            // Level and XP move as a pair, so a server at level 5 with 10 XP does not replace a
            // local level 5 with 40 XP.
            if (Int(s, "Level") > Int(l, "Level") || (Int(s, "Level") == Int(l, "Level") && Int(s, "CurrentXP") > Int(l, "CurrentXP"))) {
                merged["Level"] = Int(s, "Level");
                merged["CurrentXP"] = Int(s, "CurrentXP");
            }
            merged["Highscore"] = Math.Max(Int(s, "Highscore"), Int(l, "Highscore"));
            merged["BonusCap"] = Math.Max(Int(s, "BonusCap"), Int(l, "BonusCap"));
            merged["VersusSinglePlayerStage"] = Math.Max(Int(s, "VersusSinglePlayerStage"), Int(l, "VersusSinglePlayerStage"));

            merged["PurchasedItems"] = MergeItems(s["PurchasedItems"] as ArrayList, l["PurchasedItems"] as ArrayList);

            // A tie goes to the local value, as LaterDate picks the server only when it is
            // strictly later.
            merged["LastTwitterDate"] = LaterDate(s, l, "LastTwitterDate");
            merged["LastFacebookDate"] = LaterDate(s, l, "LastFacebookDate");
            // The streak count follows its reward date, so the count stays the one that belongs to
            // that date.
            if (Date(s, "LastDailyReward") > Date(l, "LastDailyReward")) {
                merged["LastDailyReward"] = s["LastDailyReward"];
                merged["ConsecutiveDays"] = Int(s, "ConsecutiveDays");
            }

            // The server's missions replace the local set only when its iteration is newer and it
            // actually sent a list; otherwise the local missions stay.
            if (Int(s, "MissionsIteration") > Int(l, "MissionsIteration") && s.ContainsKey("ActiveMissions")) {
                merged["MissionsIteration"] = Int(s, "MissionsIteration");
                merged["ActiveMissions"] = s["ActiveMissions"];
            }
            // The server's ids go first, then local ids not yet present, so the result is a union
            // without duplicates.
            ArrayList completedMissions = new ArrayList();
            AddMissing(completedMissions, s["CompletedMissions"] as ArrayList);
            AddMissing(completedMissions, l["CompletedMissions"] as ArrayList);
            merged["CompletedMissions"] = completedMissions;

            merged["CompletedMobs"] = MergeMobs(s["CompletedMobs"] as ArrayList, l["CompletedMobs"] as ArrayList);

            DateTime serverReset = Date(s, "LastPlayedMultiplayerMatchesCountResetDate");
            DateTime localReset = Date(l, "LastPlayedMultiplayerMatchesCountResetDate");
            // The match count is tied to its reset date: a newer server reset wins, and on the
            // same date the higher count wins.
            if (serverReset > localReset || (serverReset == localReset && Int(s, "PlayedMultiplayerMatchesCount") > Int(l, "PlayedMultiplayerMatchesCount"))) {
                merged["LastPlayedMultiplayerMatchesCountResetDate"] = s["LastPlayedMultiplayerMatchesCountResetDate"];
                merged["PlayedMultiplayerMatchesCount"] = Int(s, "PlayedMultiplayerMatchesCount");
            }

            if (OnSuccess != null)
                OnSuccess(merged);

        } catch (Exception e) {
            // Every failure gives the same generic message to OnError; only the log carries the
            // exception text.
            Debug.LogError("[GD_MergeCommand] Error merging GameData: " + e.Message);
            if (OnError != null)
                OnError("[GD_MergeCommand] Error merging GameData...");
        }
    }

    /// <summary>
    /// Items of both sides by id. The server's count plus the local consumable action, the higher
    /// upgrade; an item only one side has is kept as it is, less the server's old action count.
    /// </summary>
    private ArrayList MergeItems(ArrayList serverItems, ArrayList localItems) {
        ArrayList items = new ArrayList();
        if (serverItems != null) {
            foreach (Hashtable serverItem in serverItems) {
                Hashtable item = new Hashtable(serverItem);
                // The server's stale action count is dropped; it is put back only from the local
                // item below.
                item.Remove("ConsumableActionCount");
                Hashtable localItem = FindById(localItems, Int(serverItem, "id"));
                if (localItem != null) {
                    item["upgrades"] = Math.Max(Int(serverItem, "upgrades"), Int(localItem, "upgrades"));
                    if (localItem.ContainsKey("ConsumableActionCount")) {
                        // Example: server count 3 with a local ConsumableActionCount of -1 gives
                        // 2, never below 0.
                        item["count"] = Math.Max(0, Int(serverItem, "count") + Int(localItem, "ConsumableActionCount"));
                        item["ConsumableActionCount"] = localItem["ConsumableActionCount"];
                    }
                }
                items.Add(item);
            }
        }
        if (localItems != null) {
            foreach (Hashtable localItem in localItems) {
                if (FindById(serverItems, Int(localItem, "id")) == null) {
                    // A local-only item is added unchanged, its own action count included.
                    items.Add(localItem);
                }
            }
        }
        return items;
    }

    /// <summary>
    /// Mobs of both sides by id: the later end, and removed when either side removed it.
    /// </summary>
    private ArrayList MergeMobs(ArrayList serverMobs, ArrayList localMobs) {
        ArrayList mobs = new ArrayList();
        if (serverMobs != null) {
            foreach (Hashtable serverMob in serverMobs) {
                Hashtable mob = new Hashtable(serverMob);
                Hashtable localMob = FindById(localMobs, Int(serverMob, "id"));
                if (localMob != null) {
                    mob["end"] = Math.Max(Int(serverMob, "end"), Int(localMob, "end"));
                    // Stored as 1 or 0, the same form the serializer writes for the flag.
                    mob["removed"] = (Int(serverMob, "removed") != 0 || Int(localMob, "removed") != 0) ? 1 : 0;
                }
                mobs.Add(mob);
            }
        }
        if (localMobs != null) {
            foreach (Hashtable localMob in localMobs) {
                if (FindById(serverMobs, Int(localMob, "id")) == null) {
                    mobs.Add(localMob);
                }
            }
        }
        return mobs;
    }

    /// <summary>
    /// Returns the first entry whose id matches; entries without an id key are skipped, and a null
    /// list finds nothing.
    /// </summary>
    private Hashtable FindById(ArrayList list, int id) {
        if (list != null) {
            foreach (Hashtable entry in list) {
                if (entry.ContainsKey("id") && Int(entry, "id") == id) {
                    return entry;
                }
            }
        }
        return null;
    }

    private void AddMissing(ArrayList to, ArrayList from) {
        if (from != null) {
            foreach (object o in from) {
                // Ids are converted to int first, because ArrayList.Contains compares boxed
                // values, and a boxed long never equals a boxed int with the same number.
                int id = Convert.ToInt32(o);
                if (!to.Contains(id)) {
                    to.Add(id);
                }
            }
        }
    }

    private object LaterDate(Hashtable s, Hashtable l, string key) {
        // Returns the stored object itself rather than the parsed date, so the original string
        // goes into the merged table.
        return Date(s, key) > Date(l, key) ? s[key] : l[key];
    }

    private DateTime Date(Hashtable t, string key) {
        // Anything that is not a string, a missing key included, counts as DateTime.MinValue; a
        // string that fails to parse throws.
        if (t[key] is string) {
            return DateTime.Parse((string)t[key], CultureInfo.InvariantCulture);
        }
        return DateTime.MinValue;
    }

    private int Int(Hashtable t, string key) {
        // Convert.ToInt32 returns 0 for a missing key's null; a value that is not numeric throws.
        return Convert.ToInt32(t[key]);
    }
}
