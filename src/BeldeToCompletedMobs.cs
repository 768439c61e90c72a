/*
 * Tracks the challenges the player has completed, stored through GameData, and asks the server
 * whether finished ones have earned a prize. Each call to CheckFinishedMobsAgainstServer may pick
 * the first completed challenge whose end time has passed and send a ClaimPrize request.
 * OnBeldeToClaimPrizeRes then does one of three things: it stores that challenge and its reward in
 * PlayerPrefs as the last finished, validated one; it drops the challenge from the completed list;
 * or it sets a wait before the next check. The static fields nextValidationTime,
 * validationQueryInProgress and validationMob carry this state from request to callback and keep a
 * single query in flight. GetNextFinishedAndCompletedAndValidatedMob reads the stored result back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BeldeToCompletedMobs
{
	private const string key = "XOR_KEY_PLACEHOLDER";

	private const string COMPLETED_MOBS_KEY = "CompletedMobsData";

	private const string LAST_KNOWN_MOB_ID_KEY = "LastKnownMobId";

	private const string LAST_FINISHED_VALIDATED_MOB_DATA_KEY = "LastFinishedValidatedMobData";

	/// <summary>
	/// Wait after the server reports a valid challenge that has not finished yet: 300 seconds of
	/// realtimeSinceStartup, which is five minutes.
	/// </summary>
	private const int MIN_SECONDS_BETWEEN_NON_FINISHED_VALIDATIONS = 300;

	/// <summary>
	/// Wait after a failed or null claim-prize reply.
	/// </summary>
	private const int MIN_SECONDS_BETWEEN_QUERY_ERRORS = 60;

	/// <summary>
	/// Time.realtimeSinceStartup value before which no new check starts; 0 or below means there is
	/// no wait.
	/// </summary>
	private static float nextValidationTime;

	/// <summary>
	/// Set when a ClaimPrize request goes out, and cleared first thing in its callback.
	/// </summary>
	private static bool validationQueryInProgress;

	/// <summary>
	/// The challenge sent in the pending request; the callback reads its id and then sets the field
	/// back to null.
	/// </summary>
	private static BeldeToCompletedData validationMob;

	public static void AddCompletedMob(BeldeToData mobData)
	{
		BeldeToCompletedData beldeToCompletedData = new BeldeToCompletedData();
		beldeToCompletedData.ChallengeId = mobData.ChallengeId;
		// End is the start plus the duration in days, converted back to the int form. For example,
		// a challenge that starts on some day with a duration of 7 ends seven days later.
		beldeToCompletedData.EndDate = DateUtil.ConvertToInt32(DateUtil.ConvertToDateTime(mobData.StartDate) + TimeSpan.FromDays(mobData.ChallengeDurationInDays));
		AddCompletedMob(beldeToCompletedData);
	}

	/// <summary>
	/// Returns without saving if the id is already in the non-removed list, so a challenge is never
	/// added twice. Otherwise the whole list is saved, which passes every entry back through
	/// AddOrUpdateCompletedMob.
	/// </summary>
	public static void AddCompletedMob(BeldeToCompletedData completedMobData)
	{
		List<BeldeToCompletedData> completedMobs = GetCompletedMobs();
		for (int i = 0; i < completedMobs.Count; i++)
		{
			if (completedMobs[i].ChallengeId == completedMobData.ChallengeId)
			{
				return;
			}
		}
		completedMobs.Add(completedMobData);
		SaveCompletedMobs(completedMobs);
	}

	/// <summary>
	/// Flags matching entries as removed instead of deleting them, and GetCompletedMobs skips them
	/// from then on. If this challenge is the stored validated one, its stored reward is cleared as
	/// well.
	/// </summary>
	public static void RemoveCompletedMob(int challengeId)
	{
		List<BeldeToCompletedData> completedMobs = GetCompletedMobs();
		for (int i = completedMobs.Count - 1; i >= 0; i--)
		{
			if (completedMobs[i].ChallengeId == challengeId)
			{
				completedMobs[i].Removed = true;
			}
		}
		if (GetLastFinishedValidatedMobId() == challengeId)
		{
			ClearLastFinishedValidatedMobId();
		}
		SaveCompletedMobs(completedMobs);
	}

	public static bool IsCompletedMob(int challengeId)
	{
		List<BeldeToCompletedData> completedMobs = GetCompletedMobs();
		for (int i = 0; i < completedMobs.Count; i++)
		{
			if (completedMobs[i].ChallengeId == challengeId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Recomputes a known challenge's EndDate from fresh start and duration values. The remove step
	/// flags the entry, so the add that follows no longer finds the id and saves the entry again
	/// with Removed set to false.
	/// </summary>
	public static void UpdateExistingCompletedMob(BeldeToData mobData)
	{
		if (IsCompletedMob(mobData.ChallengeId))
		{
			RemoveCompletedMob(mobData.ChallengeId);
			AddCompletedMob(mobData);
		}
	}

	/// <summary>
	/// Returns the stored validated id only while that id is still in the completed list, and -1
	/// otherwise. The reward is filled from storage either way, so it can be non-null even when -1
	/// is returned.
	/// </summary>
	public static int GetNextFinishedAndCompletedAndValidatedMob(out BeldeToRewardData reward)
	{
		int lastFinishedValidatedMobId = GetLastFinishedValidatedMobId(out reward);
		if (lastFinishedValidatedMobId >= 0)
		{
			List<BeldeToCompletedData> completedMobs = GetCompletedMobs();
			for (int i = 0; i < completedMobs.Count; i++)
			{
				if (completedMobs[i].ChallengeId == lastFinishedValidatedMobId)
				{
					return lastFinishedValidatedMobId;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first completed entry, in stored order, whose end time is already earlier than
	/// the current UTC time, or null if there is none.
	/// </summary>
	public static BeldeToCompletedData GetNextFinishedAndCompletedMob()
	{
		List<BeldeToCompletedData> completedMobs = GetCompletedMobs();
		foreach (BeldeToCompletedData item in completedMobs)
		{
			DateTime endTime = DateUtil.ConvertToDateTime(item.EndDate);
			DateTime now = DateTime.UtcNow;
			TimeSpan timeSpan = endTime - now;
			// Negative ticks mean the end time has passed.
			if (timeSpan.Ticks < 0)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds new objects from GameData on every call, leaving out removed entries. Changes to the
	/// returned objects are kept only if they are passed to SaveCompletedMobs.
	/// </summary>
	public static List<BeldeToCompletedData> GetCompletedMobs()
	{
		List<BeldeToCompletedData> list = new List<BeldeToCompletedData>();
		foreach (GameData.CompletedMob completedMob in GameDataBase<GameData>.Instance.CompletedMobs)
		{
			if (!completedMob.removed)
			{
				BeldeToCompletedData beldeToCompletedData = new BeldeToCompletedData();
				beldeToCompletedData.ChallengeId = completedMob.id;
				beldeToCompletedData.EndDate = completedMob.end;
				beldeToCompletedData.Removed = false;
				list.Add(beldeToCompletedData);
			}
		}
		return list;
	}

	/// <summary>
	/// Writes each entry, then saves GameData once at the end.
	/// </summary>
	private static void SaveCompletedMobs(List<BeldeToCompletedData> completedMobs)
	{
		foreach (BeldeToCompletedData completedMob in completedMobs)
		{
			GameDataBase<GameData>.Instance.AddOrUpdateCompletedMob(completedMob.ChallengeId, completedMob.EndDate, completedMob.Removed);
		}
		GameDataBase<GameData>.Instance.Save();
	}

	public static void SetLastKnownMobId(int challengeId)
	{
		// Writes and saves only when the value actually changes.
		if (GetLastKnownMobId() != challengeId)
		{
			PlayerPrefsWrapper.SetInt(LAST_KNOWN_MOB_ID_KEY, challengeId);
			PlayerPrefsWrapper.Save();
		}
	}

	public static int GetLastKnownMobId()
	{
		// Returns -1 when nothing has been stored.
		return PlayerPrefsWrapper.GetInt(LAST_KNOWN_MOB_ID_KEY, -1);
	}

	private static void ClearLastFinishedValidatedMobId()
	{
		// The empty string is the "none" state, which GetLastFinishedValidatedMobId reads as -1.
		PlayerPrefsWrapper.SetString(LAST_FINISHED_VALIDATED_MOB_DATA_KEY, string.Empty);
		PlayerPrefsWrapper.Save();
	}

	private static void SetLastFinishedValidatedMobId(int challengeId, BeldeToRewardType rewardType, string rewardItemId, int rewardItemCount)
	{
		Hashtable hashtable = new Hashtable();
		hashtable["id"] = challengeId;
		hashtable["rewardType"] = (int)rewardType;
		hashtable["rewardItemId"] = rewardItemId;
		hashtable["rewardItemCount"] = rewardItemCount;
		// The id and reward are stored as JSON, turned into ASCII bytes, XORed with key, and
		// base64-encoded. GetLastFinishedValidatedMobId undoes these steps in reverse order.
		string json = MiniJSON.jsonEncode(hashtable);
		byte[] bytes = Encoding.ASCII.GetBytes(json);
		byte[] data = XOREncryption.Encrypt(bytes, key);
		string value = StringUtil.EncodeTo64(data);
		PlayerPrefsWrapper.SetString(LAST_FINISHED_VALIDATED_MOB_DATA_KEY, value);
		PlayerPrefsWrapper.Save();
	}

	private static int GetLastFinishedValidatedMobId()
	{
		BeldeToRewardData reward;
		return GetLastFinishedValidatedMobId(out reward);
	}

	/// <summary>
	/// Returns -1 with a null reward in three cases: nothing is stored, the decoded value is not a
	/// Hashtable, or any of the four keys is missing. If decoding or a conversion throws, the error
	/// is logged and -1 is returned. The reward can still be non-null if the exception happened
	/// after it was created.
	/// </summary>
	private static int GetLastFinishedValidatedMobId(out BeldeToRewardData reward)
	{
		int result = -1;
		string saved = PlayerPrefsWrapper.GetString(LAST_FINISHED_VALIDATED_MOB_DATA_KEY, string.Empty);
		reward = null;
		try
		{
			if (saved != string.Empty)
			{
				byte[] data = StringUtil.DecodeFrom64ToByteArray(saved);
				byte[] decrypted = XOREncryption.Decrypt(data, key);
				string json = StringUtil.ASCIIGetString(decrypted);
				object decoded = MiniJSON.jsonDecode(json);
				if (decoded is Hashtable)
				{
					Hashtable hashtable = (Hashtable)decoded;
					if (hashtable.ContainsKey("id") && hashtable.ContainsKey("rewardType") && hashtable.ContainsKey("rewardItemId") && hashtable.ContainsKey("rewardItemCount"))
					{
						result = Convert.ToInt32(hashtable["id"]);
						reward = new BeldeToRewardData();
						reward.RewardType = (BeldeToRewardType)Convert.ToInt32(hashtable["rewardType"]);
						reward.RewardItemId = (string)hashtable["rewardItemId"];
						reward.RewardItemCount = Convert.ToInt32(hashtable["rewardItemCount"]);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.ToString());
			result = -1;
		}
		return result;
	}

	public static void CheckFinishedMobsAgainstServer()
	{
		// Proceeds only when no query is pending, the wait has passed (nextValidationTime is 0 or
		// the current time is beyond it), and neither CmdGetToken nor BeldeToManager is waiting.
		if (!validationQueryInProgress && (!(nextValidationTime > 0f) || !(Time.realtimeSinceStartup <= nextValidationTime)) && !CmdGetToken.IsWaiting() && !BeldeToManager.IsWaiting())
		{
			int lastFinishedValidatedMobId = GetLastFinishedValidatedMobId();
			// A stored validated challenge that is still completed is waiting to be claimed: no
			// new query is sent, and the check is tried again in 5 seconds. If it is no longer
			// completed, the stale record is cleared and the search goes on.
			if (lastFinishedValidatedMobId >= 0)
			{
				if (!IsCompletedMob(lastFinishedValidatedMobId))
				{
					ClearLastFinishedValidatedMobId();
				}
				else
				{
					nextValidationTime = Time.realtimeSinceStartup + 5f;
					return;
				}
			}
			BeldeToCompletedData nextFinishedAndCompletedMob = GetNextFinishedAndCompletedMob();
			if (nextFinishedAndCompletedMob != null)
			{
				// The wait is cleared here; the callback decides the next one.
				nextValidationTime = 0f;
				validationQueryInProgress = true;
				validationMob = nextFinishedAndCompletedMob;
				BeldeToManager.ClaimPrize(nextFinishedAndCompletedMob.ChallengeId, OnBeldeToClaimPrizeRes);
			}
		}
	}

	/// <summary>
	/// Outcomes of the reply. Valid, finished and claimable: the reward is stored. Valid and
	/// finished but not claimable, or not valid at all: the challenge is removed and the next check
	/// can run at once. Valid but unfinished: wait 300 seconds. Failed or null reply: wait 60
	/// seconds, so a failure at realtime 1000 blocks checks until 1060.
	/// </summary>
	private static void OnBeldeToClaimPrizeRes(bool res, BeldeToClaimPrize claimPrizeData)
	{
		validationQueryInProgress = false;
		if (res && claimPrizeData != null)
		{
			if (claimPrizeData.ChallengeIsValid)
			{
				if (claimPrizeData.ChallengeIsFinished)
				{
					if (claimPrizeData.CanClaimPrize)
					{
						SetLastFinishedValidatedMobId(validationMob.ChallengeId, claimPrizeData.RewardType, claimPrizeData.RewardItemId, claimPrizeData.RewardItemCount);
					}
					else
					{
						RemoveCompletedMob(validationMob.ChallengeId);
						nextValidationTime = 0f;
					}
				}
				else
				{
					nextValidationTime = Time.realtimeSinceStartup + MIN_SECONDS_BETWEEN_NON_FINISHED_VALIDATIONS;
				}
			}
			else
			{
				RemoveCompletedMob(validationMob.ChallengeId);
				nextValidationTime = 0f;
			}
		}
		else
		{
			nextValidationTime = Time.realtimeSinceStartup + MIN_SECONDS_BETWEEN_QUERY_ERRORS;
		}
		validationMob = null;
	}
}
