/*
 * Describes one challenge: its qualification progress, timing, reward, texts, icon, requirements
 * and mission. It is built either empty or from a parsed JSON Hashtable, and turned back into JSON
 * through Serialize and Encode. EndDate, RemainingTime and Ended are recomputed from StartDate
 * plus ChallengeDurationInDays each time they are read. Validate checks the required fields in a
 * fixed order and reports the first one that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BeldeToData
{
	public static int LATEST_VERSION = 0;

	public int Version;

	public int ChallengeId;

	public int QualifObjective;

	public int QualifCurrent;

	public int StartDate;

	public int ChallengeDurationInDays;

	public BeldeToRewardType RewardType;

	public string RewardItemId;

	public int RewardItemCount;

	public BeldeToChallengeState State;

	public string DefTitle;

	public string DefSubtitle;

	public string DefDescription;

	public string IconGroup;

	public string IconId;

	public BeldeToRequirements Requirements;

	public BeldeToMission Mission;

	/// <summary>
	/// Same end point that RemainingTime uses, given in DateUtil's int form. For example, a 7-day
	/// challenge ends 7 days after StartDate.
	/// </summary>
	public int EndDate
	{
		get
		{
			return DateUtil.ConvertToInt32(DateUtil.ConvertToDateTime(StartDate).AddDays(ChallengeDurationInDays));
		}
	}

	/// <summary>
	/// Compared against DateTime.UtcNow, and negative once the end has passed.
	/// </summary>
	public TimeSpan RemainingTime
	{
		get
		{
			return DateUtil.ConvertToDateTime(StartDate).AddDays(ChallengeDurationInDays) - DateTime.UtcNow;
		}
	}

	/// <summary>
	/// Becomes true only when RemainingTime drops below zero, so exactly at the end it is still
	/// false.
	/// </summary>
	public bool Ended
	{
		get
		{
			return RemainingTime.Ticks < 0;
		}
	}

	/// <summary>
	/// The nested objects are created so that Serialize and Validate can call them without first
	/// checking for null.
	/// </summary>
	public BeldeToData()
	{
		Requirements = new BeldeToRequirements();
		Mission = new BeldeToMission();
	}

	/// <summary>
	/// Missing keys fall back to defaults: -1 for Version and RewardType, 2 for State, 0 for the
	/// other numbers, and empty for strings. A challenge with no ChallengeId therefore gets id 0.
	/// </summary>
	public BeldeToData(Hashtable ht)
	{
		Version = MiniJSONUtils.GetInt32(ht, "Version", -1);
		ChallengeId = MiniJSONUtils.GetInt32(ht, "ChallengeId", 0);
		QualifObjective = MiniJSONUtils.GetInt32(ht, "QualifObjective", 0);
		QualifCurrent = MiniJSONUtils.GetInt32(ht, "QualifCurrent", 0);
		StartDate = MiniJSONUtils.GetInt32(ht, "StartDate", 0);
		ChallengeDurationInDays = MiniJSONUtils.GetInt32(ht, "ChallengeDurationInDays", 0);
		RewardType = (BeldeToRewardType)MiniJSONUtils.GetInt32(ht, "RewardType", -1);
		RewardItemId = MiniJSONUtils.GetString(ht, "RewardItemId", string.Empty);
		RewardItemCount = MiniJSONUtils.GetInt32(ht, "RewardItemCount", 0);
		State = (BeldeToChallengeState)MiniJSONUtils.GetInt32(ht, "State", 2);
		DefTitle = MiniJSONUtils.GetString(ht, "DefTitle", string.Empty);
		DefSubtitle = MiniJSONUtils.GetString(ht, "DefSubtitle", string.Empty);
		DefDescription = MiniJSONUtils.GetString(ht, "DefDescription", string.Empty);
		IconGroup = MiniJSONUtils.GetString(ht, "IconGroup", string.Empty);
		IconId = MiniJSONUtils.GetString(ht, "IconId", string.Empty);
		Requirements = new BeldeToRequirements(MiniJSONUtils.GetJson(ht, "Requirements"));
		Mission = new BeldeToMission(MiniJSONUtils.GetJson(ht, "Mission"));
	}

	/// <summary>
	/// Writes only progress and state into the given Hashtable and leaves its other keys as they
	/// are.
	/// </summary>
	public void UpdateStateAndProgressInJson(Hashtable ht)
	{
		ht["QualifCurrent"] = QualifCurrent;
		ht["State"] = (int)State;
	}

	/// <summary>
	/// Writes every field except Version.
	/// </summary>
	public Dictionary<string, string> Serialize()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		MiniJSONUtils.SetInt32(dictionary, "ChallengeId", ChallengeId);
		MiniJSONUtils.SetInt32(dictionary, "QualifObjective", QualifObjective);
		MiniJSONUtils.SetInt32(dictionary, "QualifCurrent", QualifCurrent);
		MiniJSONUtils.SetInt32(dictionary, "StartDate", StartDate);
		MiniJSONUtils.SetInt32(dictionary, "ChallengeDurationInDays", ChallengeDurationInDays);
		MiniJSONUtils.SetInt32(dictionary, "RewardType", (int)RewardType);
		MiniJSONUtils.SetString(dictionary, "RewardItemId", RewardItemId);
		MiniJSONUtils.SetInt32(dictionary, "RewardItemCount", RewardItemCount);
		MiniJSONUtils.SetInt32(dictionary, "State", (int)State);
		MiniJSONUtils.SetString(dictionary, "DefTitle", DefTitle);
		MiniJSONUtils.SetString(dictionary, "DefSubtitle", DefSubtitle);
		MiniJSONUtils.SetString(dictionary, "DefDescription", DefDescription);
		MiniJSONUtils.SetString(dictionary, "IconGroup", IconGroup);
		MiniJSONUtils.SetString(dictionary, "IconId", IconId);
		// Each nested object is stored as its own encoded JSON text.
		MiniJSONUtils.SetJson(dictionary, "Requirements", Requirements.Encode());
		MiniJSONUtils.SetJson(dictionary, "Mission", Mission.Encode());
		return dictionary;
	}

	public string Encode()
	{
		Dictionary<string, string> o = Serialize();
		string text = MiniJSON.jsonEncode(o);
		// Logs the full JSON text on every call.
		Debug.Log("BeldeToData.Encode() : " + text);
		return text;
	}

	/// <summary>
	/// The checks run in order and stop at the first failure. For example, with QualifObjective 5
	/// and RewardType NONE, the error is "Missing Reward Type". Requirements are not checked. On
	/// success, error is set to empty.
	/// </summary>
	public bool Validate(out string error)
	{
		if (QualifObjective <= 0)
		{
			error = "Invalid QualifObjective";
			return false;
		}
		if (RewardType == BeldeToRewardType.NONE)
		{
			error = "Missing Reward Type";
			return false;
		}
		if (RewardItemCount <= 0)
		{
			error = "Invalid RewardItemCount";
			return false;
		}
		if (DefTitle == string.Empty)
		{
			error = "Missing Title";
			return false;
		}
		if (DefSubtitle == string.Empty)
		{
			error = "Missing Subtitle";
			return false;
		}
		if (DefDescription == string.Empty)
		{
			error = "Missing Description";
			return false;
		}
		if (IconId == string.Empty)
		{
			error = "Missing Icon Id";
			return false;
		}
		if (IconGroup == string.Empty)
		{
			error = "Missing Icon Group";
			return false;
		}
		if (!Mission.Validate(out error))
		{
			return false;
		}
		error = string.Empty;
		return true;
	}
}
