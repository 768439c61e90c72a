using System;
using System.Collections;

/// <summary>
/// What the startup query (sq4) answers: the decoded reply is a JSON object with the parts the query asked for.
/// </summary>
public class StartupInfo
{
	/// When the next mob challenge starts (UTC; 1970 when none is planned).
	public DateTime nextMobDate;

	/// The mob challenge running now, or null.
	public BeldeToData mobCurrent;

	public bool interstitialsEnabled;

	/// The player's saved game, when the query asked for it (or a platform store filled it in).
	public string playerGameData;

	public StartupInfo(Hashtable ht)
	{
		nextMobDate = DateUtil.ConvertToDateTime(MiniJSONUtils.GetInt32(ht, "nextMobDate", 0));
		Hashtable mob = MiniJSONUtils.GetJson(ht, "mobCurrent");
		mobCurrent = mob != null ? new BeldeToData(mob) : null;
		interstitialsEnabled = MiniJSONUtils.GetBool(ht, "interstitialsEnabled", false);
		playerGameData = MiniJSONUtils.GetString(ht, "playerGameData", null);
	}
}
