/*
 * Copies values from a decoded save Hashtable into the GameData it is given, then hands that same
 * object to onSuccess. Most keys are optional and leave the current value untouched when absent.
 * Numbers pass through Convert, so ints, longs, doubles and numeric strings are accepted. Any
 * failure is caught by the outer handler, logged and reported through onError, and fields written
 * before the failure keep their new values. The multiplayer match fields have their own handler
 * that resets them instead of failing the whole load.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Globalization;

public class GD_DeserializeCommand : GD_Command<GameData> {

    private Action<GameData> OnSuccess;
    private Action < string > OnError;
    private object obj;

    public GD_DeserializeCommand(GameData gd, object obj, Action<GameData> onSuccess, Action<string> onError) : base(gd) {
        this.OnSuccess = onSuccess;
        this.OnError = onError;
        this.obj = obj;
        }

    protected override void OnExecute(GameData gd) {
        try {
            // A null obj makes the first ContainsKey throw, and a non-Hashtable makes this cast
            // throw; both end in the outer catch and OnError.
            Hashtable data = (Hashtable)obj;

            // Convert.ToInt32 rounds doubles to the nearest even integer, so 2.5 gives 2 and 3.5
            // gives 4; numeric strings are parsed and other strings throw.
            if (data.ContainsKey("PendingEarning"))
                gd.PendingEarning = Convert.ToInt32(data["PendingEarning"]);

            // Only a value that converts to exactly 1 gives true; 0 and 2 both give false.
            if (data.ContainsKey("PendingEarningHardCash"))
                gd.PendingEarningHardCash = Convert.ToInt32(data["PendingEarningHardCash"]) == 1;

            if (data.ContainsKey("PlayerSoftCash"))
                gd.SetPlayerSoftCash(Convert.ToInt32(data["PlayerSoftCash"]));

            if (data.ContainsKey("PlayerHardCash"))
                gd.SetPlayerHardCash(Convert.ToInt32(data["PlayerHardCash"]));

            // These two keys are read without a check: a Hashtable returns null for a missing key
            // and Convert.ToInt32(null) returns 0, so an absent entry sets Cash to 0 rather than
            // throwing.
            gd.SoftCashAction.Cash = Convert.ToInt32(data["PlayerSoftCashAction"]);
            gd.HardCashAction.Cash = Convert.ToInt32(data["PlayerHardCashAction"]);

            if (data.ContainsKey("Level"))
                gd.Level = Convert.ToInt32(data["Level"]);

            if (data.ContainsKey("CurrentXP"))
                gd.CurrentXP = Convert.ToInt32(data["CurrentXP"]);

            if (data.ContainsKey("Highscore"))
                gd.Highscore = Convert.ToInt32(data["Highscore"]);

            // Convert.ToBoolean treats any nonzero number as true and accepts the strings "True"
            // and "False" in any case; other strings throw.
            if (data.ContainsKey("HighscoreSent"))
                gd.HighscoreSent = Convert.ToBoolean(data["HighscoreSent"]);

            if (data.ContainsKey("Percent"))
                gd.Percent = Convert.ToSingle(data["Percent"]);

            if (data.ContainsKey("PurchasedItems")) {
                
                // The as cast yields null for a non-list, and the Count read below then throws and
                // aborts the load through the outer catch.
                ArrayList purchaseItemList = data["PurchasedItems"] as ArrayList;
                
                for (int purchaseIndex = 0; purchaseIndex < purchaseItemList.Count; purchaseIndex++) {
                    Hashtable purchaseItem = purchaseItemList[purchaseIndex] as Hashtable;
                    // -1 means no id, so entries lacking an id, such as {"count": 3}, or carrying
                    // id -1 are skipped; upgrades and count default to 0.
                    int itemId = -1;
                    int itemCount = 0;
                    int upgrades = 0;

                    if (purchaseItem.ContainsKey("id")) {
                        itemId = Convert.ToInt32(purchaseItem["id"]);
                    }

                    if (itemId != -1) {
                        if (purchaseItem.ContainsKey("upgrades")) {
                            upgrades = Convert.ToInt32(purchaseItem["upgrades"]);
                        }
                        if (purchaseItem.ContainsKey("count")) {
                            itemCount = Convert.ToInt32(purchaseItem["count"]);
                        }

                        gd.AddItemsWithoutCounting(itemId, upgrades, itemCount);

                        //obtain consumable action for item
                        if (purchaseItem.ContainsKey("ConsumableActionCount")) {
                            // The indexer assignment replaces any action already stored under this
                            // item id.
                            gd.ConsumableActions[itemId] = new ConsumableAction(itemId, Convert.ToInt32(purchaseItem["ConsumableActionCount"]));
                        }
                    }
                }
            }

            if (data.ContainsKey("LastTwitterDate")) {
                // The value must be a string or the cast throws. Dates are read in the invariant
                // culture, the one GD_SerializeCommand writes them in.
                gd.LastTwitterDate = DateTime.Parse((string)data["LastTwitterDate"], CultureInfo.InvariantCulture);
            }

            if (data.ContainsKey("LastFacebookDate")) {
                gd.LastFacebookDate = DateTime.Parse((string)data["LastFacebookDate"], CultureInfo.InvariantCulture);
            }

            if (data.ContainsKey("LastDailyReward")) {
                gd.LastDailyReward = DateTime.Parse((string)data["LastDailyReward"], CultureInfo.InvariantCulture);
            }

            if (data.ContainsKey("ConsecutiveDays")) {
                gd.ConsecutiveDays = Convert.ToInt32(data["ConsecutiveDays"]);
            }

            if (data.ContainsKey("BonusCap")) {
                gd.BonusCap = Convert.ToInt32(data["BonusCap"]);
            }

            if (data.ContainsKey("ActiveMissions")) {
                // Direct casts here throw InvalidCastException on a wrong type instead of yielding
                // null. The count is passed first, then each entry goes in by its list position i.
                ArrayList activeMissionList = (ArrayList)data["ActiveMissions"];
                gd.SetActiveMissionsCount(activeMissionList.Count);
                for (int i = 0; i < activeMissionList.Count; i++) {
                    Hashtable activeMission = (Hashtable)activeMissionList[i];
                    // A missing mission field reads as null and converts to 0, or 0f for percent.
                    int id = Convert.ToInt32(activeMission["id"]);
                    int difficulty = Convert.ToInt32(activeMission["difficulty"]);
                    int iteration = Convert.ToInt32(activeMission["iteration"]);
                    int progress = Convert.ToInt32(activeMission["progress"]);
                    float percent = Convert.ToSingle(activeMission["percent"]);
                    gd.SetActiveMissionProgress(i, id, difficulty, iteration, progress, percent);
                }
            }

            if (data.ContainsKey("CompletedMissions")) {
                ArrayList completedMissions = (ArrayList)data["CompletedMissions"];
                // Each element is converted to an int mission id; unlike the mob list below,
                // nothing is cleared before this loop in this method.
                for (int i = 0; i < completedMissions.Count; i++) {
                    gd.SetMissionComplete(Convert.ToInt32(completedMissions[i]));
                }
            }

            if (data.ContainsKey("MissionsIteration")) {
                gd.MissionsIteration = Convert.ToInt32(data["MissionsIteration"]);
            }

            //completed mobs
            gd.ClearCompletedMobs();
            // ClearCompletedMobs is called before this check, so it takes effect even when the
            // save has no CompletedMobs key.
            if (data.ContainsKey("CompletedMobs")) {

                ArrayList completedMobList = data["CompletedMobs"] as ArrayList;

                for (int i = 0; i < completedMobList.Count; i++) {
                    Hashtable completedMob = completedMobList[i] as Hashtable;
                    int id = -1;
                    int endTime = 0;
                    bool removed = false;

                    if (completedMob.ContainsKey("id")) {
                        id = Convert.ToInt32(completedMob["id"]);
                    }

                    if (id != -1) {
                        if (completedMob.ContainsKey("end")) {
                            endTime = Convert.ToInt32(completedMob["end"]);
                        }

                        if (completedMob.ContainsKey("removed")) {
                            // Any nonzero value counts as removed, so 2 gives true, unlike
                            // PendingEarningHardCash above, which needs exactly 1.
                            removed = !(Convert.ToInt32(completedMob["removed"]) == 0);
                        } else {
                            removed = false;
                        }

                        gd.AddOrUpdateCompletedMob(id, endTime, removed);
                    }
                }
            }

            if (data.ContainsKey("VersusSinglePlayerStage")) {
                gd.VersusSinglePlayerStage = Convert.ToInt32(data["VersusSinglePlayerStage"]);
            }

            // Failures in this block are contained: the exception is logged, the date is set to
            // DateTime.Now on the local clock and the count to 0, and loading continues. A date
            // that parsed is still replaced if the count fails.
            try {
                if (data.ContainsKey("LastPlayedMultiplayerMatchesCountResetDate")) {
                    gd.LastPlayedMultiplayerMatchesCountResetDate = DateTime.Parse((string)data["LastPlayedMultiplayerMatchesCountResetDate"], CultureInfo.InvariantCulture);
                }

                if (data.ContainsKey("PlayedMultiplayerMatchesCount")) {
                    gd.PlayedMultiplayerMatchesCount = Convert.ToInt32(data["PlayedMultiplayerMatchesCount"]);
                }
            } catch (Exception multiplayerExc) {
                Debug.LogException(multiplayerExc);
                gd.LastPlayedMultiplayerMatchesCountResetDate = DateTime.Now;
                gd.PlayedMultiplayerMatchesCount = 0;
            }

            if (data.ContainsKey("MaxMultiplayerMatchesPerDay")) {
                gd.MaxMultiplayerMatchesPerDay = Convert.ToInt32(data["MaxMultiplayerMatchesPerDay"]);
            }

            if (data.ContainsKey("MultiplayerMatchCostInGems")) {
                gd.MultiplayerMatchCostInGems = Convert.ToInt32(data["MultiplayerMatchCostInGems"]);
            }
           
            // OnSuccess runs inside the outer try, so an exception from the callback is also
            // caught below and reported through OnError after gd has been fully updated.
            if(OnSuccess != null)
                OnSuccess(gd);

        } catch (Exception e) {
            // Only the exception message goes to the log; the callback gets a fixed text without
            // details.
            Debug.LogError("[GD_DeserializeCommand] Error deserializing GameData: " + e.Message);
            if(OnError != null)
                OnError("[GD_DeserializeCommand] Error deserializing GameData...");
        }
    }
}
