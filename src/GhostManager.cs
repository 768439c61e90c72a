/*
 * Spawns and owns the ghost avatars raced against in versus modes. Reset destroys any existing
 * ghosts and then picks a spawn path by game mode. In single-player versus it builds several
 * ghosts from recordings bundled as resources. In a multiplayer reply match it builds one ghost
 * from the sender's description and path. Other modes end with no ghosts. Each ghost is built
 * through CharBuilder, named, kept in the shared list and sent along its path from an offset of
 * the player avatar's position, while StartRace forwards the start to every ghost and GetSpeed
 * maps a rubber-banding speed to its parameter set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostManager : MonoBehaviorSingleton<GhostManager>
{
	/// <summary>
	/// Spawn offsets added to the player avatar's position, with the i-th spawned ghost using entry
	/// i. This array therefore also caps how many ghosts single player spawns, and reply matches
	/// need at least one entry.
	/// </summary>
	public Vector3[] startPositionOffsets;
	public GhostAvatarRubberBandingParameters ghostSpeedVerySlow;
	public GhostAvatarRubberBandingParameters ghostSpeedSlow;
	public GhostAvatarRubberBandingParameters ghostSpeedNormal;
	public GhostAvatarRubberBandingParameters ghostSpeedFast;
	public GhostAvatarRubberBandingParameters ghostSpeedVeryFast;

	public GameObject ghostArrowPrefab;

	private List<GhostAvatar> ghosts = new List<GhostAvatar>();
	
	/// <summary>
	/// Returns the live list itself, which Reset empties and refills in place.
	/// </summary>
	public List<GhostAvatar> GetGhosts()
	{
		return ghosts;
	}

	public void Reset()
	{
		// Old ghosts are destroyed and the list emptied before any new ghost is added, so names
		// restart at Ghost1.
		ClearGhosts();
		switch (GameModeManager.GetMode())
		{
			case GameMode.VersusSinglePlayer:
				SpawnGhostsSinglePlayer();
				break;
				
			case GameMode.VersusMultiplayerReplyMatch:
				SpawnGhostMultiplayerReplyMatch();
				break;
		}
	}
	
	private void SpawnGhostsSinglePlayer()
	{		
		GhostAvatarDescription[] ghostDescriptions = MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusSinglePlayer.ghosts;
		GhostRecordedPosition[][] allPaths = GetAllPathsToFollow();
		// A shortfall is only logged; the loop below still spawns as many ghosts as the smallest
		// of the counts allows.
		if (allPaths.Length < ghostDescriptions.Length)
		{
			Debug.LogError(string.Format("There isn't enough recordings for the given amount of ghosts. Ghosts: {0} Recordings: {1}", ghostDescriptions.Length, allPaths.Length));			
		}		
		if (startPositionOffsets.Length < ghostDescriptions.Length)
		{
			Debug.LogError(string.Format("There isn't enough start position offsets for the given amount of ghosts. Ghosts: {0} Offsets: {1}", ghostDescriptions.Length, startPositionOffsets.Length));			
		}	
		
		int[] randomGhostPaths = MathUtils.RandomArrayInRange(0, allPaths.Length);
		int[] randomGhosts = MathUtils.RandomArrayInRange(0, ghostDescriptions.Length);
		// The i-th ghost pairs description randomGhosts[i] with recording randomGhostPaths[i] and
		// offset i. For example, 3 descriptions, 5 recordings and 4 offsets spawn 3 ghosts.
		for (int i = 0; i < ghostDescriptions.Length && i < randomGhostPaths.Length && i < startPositionOffsets.Length; i++)
		{
			AddGhost(ghostDescriptions[randomGhosts[i]], allPaths[randomGhostPaths[i]], CharHelper.GetAvatarPosition() + startPositionOffsets[i]);	
		}	
	}
	
	private void SpawnGhostMultiplayerReplyMatch()
	{
		GhostAvatarDescription desc = MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusMultiplayer.matchData.GetSenderDescription();
		GhostRecordedPosition[] path = MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusMultiplayer.matchData.GetSenderPath();
		// An id of 0 is only logged; the ghost is still built from that description.
		if (desc.characterId == 0)
		{
			Debug.LogError("SpawnGhostMultiplayerReplyMatch() : Invalid character id (0) in ghost description");
		}
		// With both speeds set to NONE, GetSpeed hands this ghost parameters whose multipliers are
		// all 1.
		desc.speedAheadPlayer = RubberBandingSpeed.NONE;
		desc.speedBehindPlayer = RubberBandingSpeed.NONE;
		// Uses the first start offset, so startPositionOffsets must not be empty in this mode.
		AddGhost(desc, path, CharHelper.GetAvatarPosition() + startPositionOffsets[0]);
	}
	
	private void ClearGhosts()
	{
		for (int i = 0; i < ghosts.Count; i++)
		{
			// Unity's Object.Destroy takes effect at the end of the frame, while the list is
			// cleared at once.
			Object.Destroy(ghosts[i].gameObject);
		}
		ghosts.Clear();
	}

	private void AddGhost(GhostAvatarDescription ghostDescription, GhostRecordedPosition[] pathToFollow, Vector3 startPosition)
	{
		GhostAvatar newGhost = MonoBehaviorSingleton<CharBuilder>.Instance.BuildGhost(ghostDescription); 
		// Named from the count before adding, giving Ghost1, Ghost2 and so on in spawn order.
		newGhost.gameObject.name = "Ghost" + (ghosts.Count + 1);
		ghosts.Add(newGhost);
		newGhost.InitGhostAvatar(ghostDescription, ghostArrowPrefab);
		newGhost.FollowPath(pathToFollow, startPosition);
	}
	
	private GhostRecordedPosition[][] GetAllPathsToFollow()
	{		
		// Loads every TextAsset under GhostRecordings/ plus the versus id. A recording that fails
		// to decode becomes an empty path but still counts toward the total.
		Object[] recordings = Resources.LoadAll("GhostRecordings/" + MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusSinglePlayer.id, typeof(TextAsset));
		GhostRecordedPosition[][] result = new GhostRecordedPosition[recordings.Length][];
		for (int i = 0; i < recordings.Length; i++)
		{
			TextAsset textAsset = recordings[i] as TextAsset;
			result[i] = GhostRecorderSerializer.Deserialize(textAsset.bytes);
			// The bytes have already been deserialized, so the asset can be unloaded right away.
			Resources.UnloadAsset(textAsset);
		}
		return result;
	}
	
	public void StartRace()
	{
		for (int i = 0; i < ghosts.Count; i++)
		{
			ghosts[i].StartRace();
		}
	}
	
	public GhostAvatarRubberBandingParameters GetSpeed(RubberBandingSpeed speed)
	{
		// NONE builds a new neutral set on each call, with every multiplier 1 and startupTime 0.
		// The other speeds return the inspector-assigned sets, and any unlisted value falls back
		// to the normal set.
		switch (speed)
		{				
			case RubberBandingSpeed.NONE:				
				GhostAvatarRubberBandingParameters noSpeed = new GhostAvatarRubberBandingParameters();
				noSpeed.closeAheadSpeedMultiplier = 1.0F;
				noSpeed.closeBehindSpeedMultiplier = 1.0F;
				noSpeed.farAheadSpeedMultiplier = 1.0F;
				noSpeed.farBehindSpeedMultiplier = 1.0F;
				noSpeed.nearAheadSpeedMultiplier = 1.0F;
				noSpeed.nearBehindSpeedMultiplier = 1.0F;
				noSpeed.startupSpeedMultiplier = 1.0F;
				noSpeed.startupTime = 0.0F;
				return noSpeed;
	
			case RubberBandingSpeed.VERY_SLOW:
				return ghostSpeedVerySlow;

			case RubberBandingSpeed.SLOW:
				return ghostSpeedSlow;

			case RubberBandingSpeed.NORMAL:
				return ghostSpeedNormal;
	
			case RubberBandingSpeed.FAST:
				return ghostSpeedFast;

			case RubberBandingSpeed.VERY_FAST:
				return ghostSpeedVeryFast;
		}
		
		// Fallback
		return ghostSpeedNormal;
	}
}
