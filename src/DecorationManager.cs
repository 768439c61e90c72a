/*
 * Places decorations on generated track chunks from a pool of pre-instantiated, inactive objects.
 * A pool is built for the active location. For each chunk, a surface type is chosen from the
 * chunk's geometry, and a matching decoration is taken out of the pool. A position is then
 * searched for with a sphere cast that must hit layer 11 at an acceptable angle. A placed
 * decoration gets a random spin and scale and is handed to the chunk. A decoration that fails to
 * place goes back to the pool. Every random choice draws from the caller's RandomGenerator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class DecorationManager : MonoBehaviorSingleton<DecorationManager>
{
	public GameObject[] FlatDecorations;
	public GameObject[] CaveDecorations;
	public GameObject[] CliffDecorations;
	
	public int maxDecorationsPer100Meters = 10;
	public int poolSize = 200;
	public int maxSidewallDistance = 30;
	
	/// <summary>
	/// Compared as rnd.value &gt; 1 - probabilityOnTrack, so 0.2 means values above 0.8 choose the
	/// track.
	/// </summary>
	public float probabilityOnTrack = 0.2f; // 20% times on track
	public float minScale = 0.5f;
	public float maxScale = 1.0f;
	
	public float minSidewallDistance = 2f;
	public float minWallVerticalDistance = 2f;
	public float minCeilWallDistance = 2f;
	
	public float maxCeilingAngleTolerance = 30f;
	public float maxFloorAngleTolerance = 30f;
	public float maxWallAngleTolerance = 30f;
	
	/// <summary>
	/// This is the free pool. Taken decorations are removed from it and returned ones are appended
	/// to it.
	/// </summary>
	private List<Decoration> decorations;

	protected override void Initialize ()
	{
		if(GameModeManager.AllowAutomaticDecorations() && QualityManager.HasDecorations())
		{
			switch(DefaultTrackGenerator.Instance.ActiveLocation)
			{
			case LocationType.FrozenLane:
				FillPool(FlatDecorations);
				break;
			case LocationType.IcyCaves:
				FillPool(CaveDecorations);
				break;
			case LocationType.DangerCliffs:
				FillPool(CliffDecorations);
				break;
			}
		}
		else
		{
			// An empty list keeps later lookups valid: every random pick then finds nothing and
			// AddDecoration returns false.
			decorations = new List<Decoration>();
		}
		// Sorting by name makes the pool order independent of the order instantiation put objects
		// in it.
		SortPool();
	}

	public int GetAmountDecorationsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
	{
		if(!GameModeManager.AllowAutomaticDecorations() || !QualityManager.HasDecorations())
			return 0;
		// For example, a 250-unit chunk with 10 per 100 meters gives RoundToInt(25) = 25 attempts.
		return Mathf.RoundToInt(chunkBehavior.chunk.Length()/100f*maxDecorationsPer100Meters);
	}

	private void FillPool(GameObject[] prefabs)
	{
		decorations = new List<Decoration>(poolSize);
		// Without this check an empty prefab array would never advance i, and the loop below would
		// never end.
		if(prefabs.Length == 0)
			return;

		int i = 0;
		while(i < poolSize)
		{
			// Each pass instantiates every prefab before the count is checked, so the pool can
			// overshoot poolSize, for example 3 prefabs and a size of 200 give 201 objects.
			for(int j=0; j<prefabs.Length; j++)
			{
				GameObject go = (GameObject)GameObject.Instantiate(prefabs[j]);
				// Each prefab must carry a Decoration component, or dec.go fails on the next line.
				Decoration dec = go.GetComponent<Decoration>();
				dec.go.SetActive(false);
				decorations.Add(dec);
				i++;
			}
		}
	}

	public bool AddDecoration(TrackChunkBehavior chunkBehavior, RandomGenerator rnd)
	{
		TrackChunk chunk = chunkBehavior.chunk;

		DecorationTarget target = SelectDecorationTarget(rnd, chunk);
		bool found = false;
		Vector3 position = Vector3.zero;
		Vector3 normal = Vector3.zero;

		// The decoration leaves the pool here, before any position is known, so every failed
		// search below must return it.
		Decoration dec = GetRandomDecorationForTarget(rnd, target);
		if(!dec)
			return false;

		switch(target)
		{
			case DecorationTarget.Track:
				found = GetDecorationPositionOnTrack(rnd, dec, chunk, out position, out normal);
				break;
			case DecorationTarget.Hill:
				found = GetDecorationPositionOnHill(rnd, dec, chunk, out position, out normal);
				break;
			case DecorationTarget.Wall:
				found = GetDecorationPositionOnWall(rnd, dec, chunk, out position, out normal);
				break;
			case DecorationTarget.Ceil:
				found = GetDecorationPositionOnCeil(rnd, dec, chunk, out position, out normal);
				break;
		}
	
		if(found)
		{
			dec.trans.position = position;
			// LookRotation points the decoration's forward axis along the surface normal, and the
			// random angle then spins it about that normal.
			dec.trans.rotation = Quaternion.AngleAxis(rnd.value*360, normal)*Quaternion.LookRotation(normal);
			dec.trans.localScale = Vector3.one*rnd.Range(minScale, maxScale);
			dec.go.SetActive(true);
			chunkBehavior.AddDecoration(dec);
			return true;
		}
		else
		{
			ReturnDecoration(dec);
			return false;
		}
	}


	private bool GetDecorationPositionOnWall(RandomGenerator rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;

		// A random point along the chunk gives the waypoint whose height bounds the wall
		// placement.
		TrackChunkHitInfo wp = chunk.CalculateHitInfo(chunk.Length()*rnd.value);

		if(decoration.radius*2 > wp.waypoint.height*.8f)
			return false;

		// The raw height covers 10% to 90% of the waypoint height, and the clamp keeps it
		// minWallVerticalDistance from both ends, for example height 20 gives 2 to 18.
		float verticalPosition = wp.waypoint.height*(.1f + rnd.value*.8f);
		verticalPosition = Mathf.Clamp(verticalPosition, minWallVerticalDistance, wp.waypoint.height-minWallVerticalDistance);
		position = wp.waypoint.position + Vector3.up*verticalPosition;

		RaycastHit hit;
		Vector3 direction;

		// The positive tangent is used when only the right wall exists, or on a coin flip when
		// both exist; in every other case the negative tangent is used.
		if(chunk.sidewallMeshGenerator.hasRightWall && (!chunk.sidewallMeshGenerator.hasLeftWall || rnd.value > .5f))
			direction = wp.waypoint.tangent;
		else
			direction = -wp.waypoint.tangent;

		// The hit must face back toward the cast within maxWallAngleTolerance, which rejects
		// grazing hits on sloped geometry.
		if(Physics.SphereCast(new Ray(position, direction), decoration.radius, out hit, 200) && hit.collider.gameObject.layer == 11 && Vector3.Angle(-direction, hit.normal) < maxWallAngleTolerance)
		{
			position = hit.point;
			normal = hit.normal;

			return true;
		}

		return false;
	}
	
	private bool GetDecorationPositionOnHill(RandomGenerator rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;

		TrackChunkHitInfo wp = chunk.CalculateHitInfo(chunk.Length()*rnd.value);

		float sidewallDist = 0;
		if(chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Hill)
			sidewallDist = (chunk.sidewallMeshGenerator as SidewallMeshGeneratorHill).sidewallLength;
		
		// For example, a 50-unit hill is capped at 30, the raw distance then lies in 3 to 27, and
		// the clamp allows 2 to 28.
		if(sidewallDist > maxSidewallDistance)
			sidewallDist = maxSidewallDistance;

		// A chunk that is not a hill keeps a distance of 0 here.
		if(decoration.radius*2 > sidewallDist*.8f)
			return false;

		float distance = sidewallDist*(.1f + rnd.value*.8f);
		distance = Mathf.Clamp(distance, minSidewallDistance, sidewallDist-minSidewallDistance);


		if(rnd.value > .5f)
			position = wp.waypoint.positionRight + wp.waypoint.tangent*distance;
		else
			position = wp.waypoint.positionLeft - wp.waypoint.tangent*distance;


		RaycastHit hit;

		// The cast starts 100 units above the chosen point and reaches 200 units down, so the hill
		// surface is found whether it lies above or below the waypoint.
		if(Physics.SphereCast(new Ray(position + Vector3.up*100, Vector3.down), decoration.radius, out hit, 200) && hit.collider.gameObject.layer == 11)
		{
			position = hit.point;
			normal = hit.normal;

			return true;
		}

		return false;
	}

	private bool GetDecorationPositionOnTrack(RandomGenerator rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;

		TrackChunkHitInfo wp = chunk.CalculateHitInfo(chunk.Length()*rnd.value);

		// The check keeps the radius within 80% of the half width; the lateral offset below spans
		// the same ±80%, for example halfWidth 10 gives -8 to 8.
		if(decoration.radius > wp.waypoint.halfWidth*.8f)
			return false;

		wp.waypoint.GetTrackPositionAndNormal((rnd.value-.5f)*2*wp.waypoint.halfWidth*.8f, out position, out normal);
		
		RaycastHit hit;
		
		// The landing surface must be within maxFloorAngleTolerance of the track normal at that
		// waypoint.
		if(Physics.SphereCast(new Ray(position + Vector3.up*100, Vector3.down), decoration.radius, out hit, 200) && hit.collider.gameObject.layer == 11 && Vector3.Angle(wp.hitNormal, hit.normal) < maxFloorAngleTolerance)
		{
			position = hit.point;
			normal = hit.normal;
			
			return true;
		}
		
		return false;
	}
	
	private bool GetDecorationPositionOnCeil(RandomGenerator rnd, Decoration decoration, TrackChunk chunk, out Vector3 position, out Vector3 normal)
	{
		position = Vector3.zero;
		normal = Vector3.up;

		TrackChunkHitInfo wp = chunk.CalculateHitInfo(chunk.Length()*rnd.value);

		if(decoration.radius > wp.waypoint.halfWidth*.8f)
			return false;

		float distance = (rnd.value-.5f)*2*wp.waypoint.halfWidth*.8f;
		// The clamp keeps the point minCeilWallDistance from either edge, which may narrow the
		// ±80% range.
		distance = Mathf.Clamp(distance, -wp.waypoint.halfWidth+minCeilWallDistance, wp.waypoint.halfWidth-minCeilWallDistance);

		wp.waypoint.GetTrackPositionAndNormal(distance, out position, out normal);

		RaycastHit hit;
		
		// The cast goes straight up from 10 units above the track, and the hit must face roughly
		// downward.
		if(Physics.SphereCast(new Ray(position + Vector3.up*10, Vector3.up), decoration.radius, out hit, 200) && hit.collider.gameObject.layer == 11 && Vector3.Angle(-Vector3.up, hit.normal) < maxCeilingAngleTolerance)
		{
			position = hit.point;
			normal = hit.normal;
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Hill chunks are checked first. Each branch gives a chunk with a floor the probabilityOnTrack
	/// chance of the track, and a chunk with neither walls nor a ceiling gets None. Because of
	/// short-circuiting, rnd is only drawn when hasFloor is true, so chunk geometry changes how
	/// many values are used.
	/// </summary>
	private DecorationTarget SelectDecorationTarget(RandomGenerator rnd, TrackChunk chunk)
	{
		bool hasFloor = chunk.trackMeshGenerator.hasFloor;
		bool hasCeil = chunk.sidewallMeshGenerator.hasCeiling;
		bool hasLeft = chunk.sidewallMeshGenerator.hasLeftWall;
		bool hasRight = chunk.sidewallMeshGenerator.hasRightWall;
		bool isHill = chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Hill;

		if(isHill)
		{
			if(hasFloor && rnd.value > 1-probabilityOnTrack)
				return DecorationTarget.Track;

			return DecorationTarget.Hill;
		}
		else if((hasLeft || hasRight) && hasCeil)
		{
			if(hasFloor && rnd.value > 1-probabilityOnTrack)
				return DecorationTarget.Track;
			
			return rnd.value > .5f ? DecorationTarget.Ceil : DecorationTarget.Wall;
		}
		else if(hasLeft || hasRight)
		{
			if(hasFloor && rnd.value > 1-probabilityOnTrack)
				return DecorationTarget.Track;
			
			return DecorationTarget.Wall;
		}
		else if(hasCeil)
		{
			if(hasFloor && rnd.value > 1-probabilityOnTrack)
				return DecorationTarget.Track;

			return DecorationTarget.Ceil;
		}
		else
		{
			return DecorationTarget.None;
		}
	}

	private Decoration GetRandomDecorationForTarget(RandomGenerator rnd, DecorationTarget target)
	{
		if(decorations.Count > 0)
		{
			// This makes at most 10 random draws, possibly repeating an index, and returns null if
			// none matches the target; None never matches.
			int i=10;
			while(i-- > 0)
			{
				int random = rnd.Range(0, decorations.Count);
				Decoration decoration = decorations[random];
				
				if((target == DecorationTarget.Ceil && decoration.placeOnCeil)
				   || (target == DecorationTarget.Hill && decoration.placeOnHill)
				   || (target == DecorationTarget.Track && decoration.placeOnTrack)
				   || (target == DecorationTarget.Wall && decoration.placeOnWall))
				{
					// Removing the decoration keeps it from being handed out twice until it is
					// returned.
					decorations.RemoveAt(random);
					
					return decoration;
				}
			}
		}
		return null;
	}

	private void ReturnDecoration(Decoration decoration)
	{
		decoration.go.SetActive(false);
		// Returned decorations go to the end with no duplicate check, so the pool order drifts
		// until Reset sorts it again.
		decorations.Add(decoration);
	}

	public void ReturnDecorations(List<Decoration> decorationsToReturn)
	{
		for(int i=0; i<decorationsToReturn.Count; i++)
		{
			ReturnDecoration(decorationsToReturn[i]);
		}
	}

	public void Reset()
	{
		SortPool();
	}

	private void SortPool()
	{
		decorations.Sort(SortById);
	}

	private int SortById(Decoration d1, Decoration d2)
	{
		// String.Compare is culture-sensitive; decorations with equal names keep no defined
		// relative order.
		return String.Compare(d1.name, d2.name);
	}
}
