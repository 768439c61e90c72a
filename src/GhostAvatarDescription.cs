/*
 * Stores a ghost's character and gear item ids plus its rubber banding speed choices, converts the
 * seven ids to and from MiniJSON string maps under matching keys, and checks the ids against the
 * Shop.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GhostAvatarDescription
{
	public int characterId;
	public int hat;
	public int scarf;
	public int snowboard;
	public int snowmobile;
	public int jetpack;
	public int bird;

	public RubberBandingSpeed speedBehindPlayer;
	public RubberBandingSpeed speedAheadPlayer;

	public GhostAvatarDescription()
	{ }

	public GhostAvatarDescription(Hashtable ht)
	{
		Deserialize(ht);
	}

	public Dictionary<string, string> Serialize()
	{
		var data = new Dictionary<string, string>();
		MiniJSONUtils.SetInt32(data, "CharacterId", characterId);
		MiniJSONUtils.SetInt32(data, "Hat", hat);
		MiniJSONUtils.SetInt32(data, "Scarf", scarf);
		MiniJSONUtils.SetInt32(data, "Snowboard", snowboard);
		MiniJSONUtils.SetInt32(data, "Snowmobile", snowmobile);
		MiniJSONUtils.SetInt32(data, "Jetpack", jetpack);
		MiniJSONUtils.SetInt32(data, "Bird", bird);
		return data;
	}

	public void Deserialize(Hashtable ht)
	{
		// Each id is read with 0 as its fallback, and to IsValid a 0 in an optional slot means
		// empty.
		characterId = MiniJSONUtils.GetInt32(ht, "CharacterId", 0);
		hat = MiniJSONUtils.GetInt32(ht, "Hat", 0);
		scarf = MiniJSONUtils.GetInt32(ht, "Scarf", 0);
		snowboard = MiniJSONUtils.GetInt32(ht, "Snowboard", 0);
		snowmobile = MiniJSONUtils.GetInt32(ht, "Snowmobile", 0);
		jetpack = MiniJSONUtils.GetInt32(ht, "Jetpack", 0);
		bird = MiniJSONUtils.GetInt32(ht, "Bird", 0);
	}

	public bool IsValid()
	{
		// Character and snowboard are always looked up: the character must be an AvatarInfo and
		// the snowboard a GearInfo, so 0 is not skipped here.
		if (!(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(characterId) is AvatarInfo))
			return false;
		if (!(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(snowboard) is GearInfo))
			return false;
		// Optional slots skip the lookup when 0; any other id must be a GearInfo, so hat 0 passes
		// while an id the Shop does not resolve to gear fails.
		if (hat != 0 && !(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(hat) is GearInfo))
			return false;
		if (scarf != 0 && !(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(scarf) is GearInfo))
			return false;
		if (jetpack != 0 && !(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(jetpack) is GearInfo))
			return false;
		if (snowmobile != 0 && !(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(snowmobile) is GearInfo))
			return false;
		if (bird != 0 && !(MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(bird) is GearInfo))
			return false;

		return true;
	}
}
