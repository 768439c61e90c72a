using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One multiplayer match: the sender raced a versus stage and challenged the receiver to beat the
/// time in no more attempts. The sender's run (path and avatar description, with the track seed)
/// is the match's description; the server sends it only on request, so a listed match may lack it.
/// Times are race times in milliseconds, 0 while not finished; retries count attempts.
/// </summary>
public class VersusMatchData
{
	/// <summary>
	/// A received match can be answered for this many days after it was sent.
	/// </summary>
	public const int EXPIRATION_DAYS = 7;

	public string MatchId;
	public string VersusId;
	public int Seed;
	public string SenderId;
	public string ReceiverId;
	public int CreationDate;
	public int SenderEndTimeMs;
	public int SenderRetries;
	public int ReceiverEndTimeMs;
	public int ReceiverRetries;
	public string SenderPathBase64;
	public string SenderDescriptionBase64;

	public VersusMatchData()
	{
	}

	public VersusMatchData(Hashtable ht)
	{
		MatchId = MiniJSONUtils.GetString(ht, "MatchId", null);
		VersusId = MiniJSONUtils.GetString(ht, "VersusId", null);
		SenderId = MiniJSONUtils.GetString(ht, "SenderId", null);
		ReceiverId = MiniJSONUtils.GetString(ht, "ReceiverId", null);
		CreationDate = MiniJSONUtils.GetInt32(ht, "CreationDate", 0);
		SenderEndTimeMs = MiniJSONUtils.GetInt32(ht, "SenderEndTimeMs", 0);
		SenderRetries = MiniJSONUtils.GetInt32(ht, "SenderRetries", 0);
		ReceiverEndTimeMs = MiniJSONUtils.GetInt32(ht, "ReceiverEndTimeMs", 0);
		ReceiverRetries = MiniJSONUtils.GetInt32(ht, "ReceiverRetries", 0);
		DeserializeDescriptionFromJson(ht);
	}

	public Dictionary<string, string> Serialize()
	{
		var data = new Dictionary<string, string>();
		MiniJSONUtils.SetString(data, "MatchId", MatchId);
		MiniJSONUtils.SetString(data, "VersusId", VersusId);
		MiniJSONUtils.SetString(data, "SenderId", SenderId);
		MiniJSONUtils.SetString(data, "ReceiverId", ReceiverId);
		MiniJSONUtils.SetInt32(data, "CreationDate", CreationDate);
		MiniJSONUtils.SetInt32(data, "SenderEndTimeMs", SenderEndTimeMs);
		MiniJSONUtils.SetInt32(data, "SenderRetries", SenderRetries);
		MiniJSONUtils.SetInt32(data, "ReceiverEndTimeMs", ReceiverEndTimeMs);
		MiniJSONUtils.SetInt32(data, "ReceiverRetries", ReceiverRetries);
		MiniJSONUtils.SetInt32(data, "Seed", Seed);
		MiniJSONUtils.SetString(data, "SenderPathBase64", SenderPathBase64);
		MiniJSONUtils.SetString(data, "SenderDescriptionBase64", SenderDescriptionBase64);
		return data;
	}

	/// <summary>
	/// Takes the description part (seed, path, avatar description) from a decoded JSON object;
	/// missing keys leave it empty.
	/// </summary>
	public void DeserializeDescriptionFromJson(Hashtable ht)
	{
		Seed = MiniJSONUtils.GetInt32(ht, "Seed", 0);
		SenderPathBase64 = MiniJSONUtils.GetString(ht, "SenderPathBase64", null);
		SenderDescriptionBase64 = MiniJSONUtils.GetString(ht, "SenderDescriptionBase64", null);
	}

	public void ClearDescription()
	{
		SenderPathBase64 = null;
		SenderDescriptionBase64 = null;
	}

	public bool HasDescription()
	{
		return !string.IsNullOrEmpty(SenderPathBase64) && !string.IsNullOrEmpty(SenderDescriptionBase64);
	}

	public void SetSenderDescription(GhostAvatarDescription description)
	{
		SenderDescriptionBase64 = StringUtil.EncodeTo64(MiniJSON.jsonEncode(description.Serialize()));
	}

	/// <summary>
	/// An empty description (character 0) when there is none or it does not decode.
	/// </summary>
	public GhostAvatarDescription GetSenderDescription()
	{
		if (!string.IsNullOrEmpty(SenderDescriptionBase64))
		{
			try
			{
				Hashtable ht = MiniJSON.jsonDecode(StringUtil.DecodeFrom64(SenderDescriptionBase64)) as Hashtable;
				if (ht != null)
				{
					return new GhostAvatarDescription(ht);
				}
			}
			catch (FormatException)
			{
			}
		}
		return new GhostAvatarDescription();
	}

	public void SetSenderPath(GhostRecordedPosition[] path)
	{
		SenderPathBase64 = StringUtil.EncodeTo64(GhostRecorderSerializer.Serialize(path));
	}

	/// <summary>
	/// An empty path when there is none or it does not decode.
	/// </summary>
	public GhostRecordedPosition[] GetSenderPath()
	{
		if (!string.IsNullOrEmpty(SenderPathBase64))
		{
			try
			{
				return GhostRecorderSerializer.Deserialize(StringUtil.DecodeFrom64ToByteArray(SenderPathBase64));
			}
			catch (FormatException)
			{
			}
		}
		return new GhostRecordedPosition[0];
	}

	public int GetReceiverRetriesLeft()
	{
		return Math.Max(SenderRetries - ReceiverRetries, 0);
	}

	/// <summary>
	/// The receiver's race is over: the finish line was crossed, or every attempt is used.
	/// </summary>
	public bool IsFinished()
	{
		return ReceiverEndTimeMs > 0 || (ReceiverRetries > 0 && GetReceiverRetriesLeft() == 0);
	}

	/// <summary>
	/// The receiver wins only by crossing the finish line in less time than the sender.
	/// </summary>
	public bool IsWonBySender()
	{
		return !(ReceiverEndTimeMs > 0 && ReceiverEndTimeMs < SenderEndTimeMs);
	}

	public bool Expired
	{
		get
		{
			return CreationDate > 0 && DateUtil.ConvertToDateTime(CreationDate).AddDays(EXPIRATION_DAYS) < DateTime.UtcNow;
		}
	}

	/// <summary>
	/// The match names its stage and both players, and the sender finished the race; a description,
	/// when present, names gear the shop has.
	/// </summary>
	public bool IsValid()
	{
		if (string.IsNullOrEmpty(MatchId) || string.IsNullOrEmpty(VersusId) || string.IsNullOrEmpty(SenderId) || string.IsNullOrEmpty(ReceiverId))
		{
			return false;
		}
		if (SenderEndTimeMs <= 0 || SenderRetries <= 0)
		{
			return false;
		}
		if (HasDescription() && !GetSenderDescription().IsValid())
		{
			return false;
		}
		return true;
	}
}
