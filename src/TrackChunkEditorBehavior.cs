/*
 * An edit-mode preview of one track chunk. InitFromChunk places this object at the chunk's pose
 * and rebuilds its children as arrow markers for the start position and every waypoint. The gizmos
 * trace the interpolated centerline, normals and cross sections. Update regenerates and draws the
 * chunk mesh every editor frame, but not in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackChunkEditorBehavior : MonoBehaviour
{
	public TrackChunk chunk;
	private Mesh editorMesh;
	private MeshBuilder meshBuilder = new MeshBuilder();
	
	public void InitFromChunk(TrackChunk chunk)
	{
		this.transform.position = chunk.position;
		this.transform.rotation = chunk.rotation;
		
		Clear();
		this.chunk = chunk;

		// The marker children use chunk-local positions under this object, which already sits at
		// the chunk's pose.
		new GameObject("Start Position"){ transform = {parent = transform, localPosition = chunk.startPosition.position, localRotation = Quaternion.identity}}.AddComponent<ArrowEditorBehavior>();

		GameObject waypointParent = new GameObject("Waypoints");
		waypointParent.transform.parent = transform;
		waypointParent.transform.localPosition = Vector3.zero;
		waypointParent.transform.localRotation = Quaternion.identity;
		
		for(int i = 0; i < chunk.waypoints.Length; i++)
		{
			new GameObject("Waypoint-" + i){ transform = {parent = waypointParent.transform, localPosition = chunk.waypoints[i].position, localRotation = chunk.waypoints[i].rotation}}.AddComponent<ArrowEditorBehavior>();
		}
	}
	public void Clear()
	{
		// Iterating backwards keeps the remaining indices valid while children are removed.
		// DestroyImmediate is needed outside play mode because Destroy is deferred to a frame loop
		// that does not run there.
		for(int i = transform.childCount - 1; i >= 0; i--)
		{
			if(Application.isPlaying)
				Destroy(transform.GetChild(i).gameObject);
			else
				DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}


	public void OnDrawGizmos()
	{
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected()
	{
		if(chunk != null)
		{
			// Waypoint positions are chunk-local, so the gizmo matrix maps them into the chunk's
			// world pose.
			Gizmos.matrix = Matrix4x4.TRS(chunk.position, chunk.rotation, Vector3.one);

			for(int i=0; i<chunk.interpolatedWaypoints.Length; i++)
			{
				TrackWaypoint wp = chunk.interpolatedWaypoints[i];

				if(i+1 < chunk.interpolatedWaypoints.Length)
				{
					TrackWaypoint nextWp = chunk.interpolatedWaypoints[i+1];
					
					Gizmos.color = Color.white;
					Gizmos.DrawLine(wp.positionMiddle, nextWp.positionMiddle);
				}

				Gizmos.color = Color.red;
				Gizmos.DrawLine(wp.positionMiddle, wp.positionMiddle + wp.normal*3);

				Gizmos.color = Color.blue;
				
				// Each cross section is drawn as three segments: left edge to left segment point,
				// across, then right segment point to right edge.
				Gizmos.DrawLine(wp.positionLeft, wp.positionSegmentLeft);
				Gizmos.DrawLine(wp.positionSegmentLeft, wp.positionSegmentRight);
				Gizmos.DrawLine(wp.positionSegmentRight, wp.positionRight);
			}
		}
	}

	// We use this to preview the chunk while editing the map
	// So that the user gets instant feedback of editing the map editors
	public void Update()
	{
		if(Application.isPlaying)
			return;

		if(chunk != null)
		{
			if (editorMesh == null)
			{
				editorMesh = new Mesh();
			}

			if(meshBuilder == null)
			{
				meshBuilder = new MeshBuilder();
			}

			// Graphics.DrawMesh renders for a single frame only, so the preview must be drawn
			// again on every Update.
			DrawTrack(chunk, null, editorMesh, meshBuilder);
		}
	}

	/// <summary>
	/// The mesh is only built when both generators exist, there are at least two waypoints and a
	/// material factory is present. The track, sidewall and optional extra sidewall generators then
	/// write, in that order, into one reused builder, and the result is drawn at the chunk's pose
	/// on layer 0.
	/// </summary>
	public static void DrawTrack(TrackChunk chunk, TrackChunk lastChunk, Mesh mesh, MeshBuilder meshBuilder)
	{
		if(chunk.trackMeshGenerator == null || chunk.sidewallMeshGenerator == null)
			return;

		if(chunk.waypoints.Length < 2)
			return;

		if(TrackMaterialFactory.Instance == null)
		{
			Debug.LogWarning("Track preview works only in 'InGame' scenes");
			return;
		}
		
		TrackPoint[] points = TrackPointGeneratorDefault.GeneratePointsDefault(chunk.interpolatedWaypoints);
		TrackMaterial material = TrackMaterialFactory.Instance.GetMaterial(chunk.trackType);
		
		if (points.Length > 1)
		{
			meshBuilder.ReuseMesh(mesh);
			chunk.trackMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
			chunk.sidewallMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
			if(chunk.extraSidewallMeshGenerator != null)
				chunk.extraSidewallMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
			
			if (!meshBuilder.IsEmpty())
			{
				mesh = meshBuilder.GetMesh();
				Graphics.DrawMesh(mesh, chunk.position, chunk.rotation, material.material, 0);
			}
			else
			{
				// An empty build is cleared so nothing is left in the builder for the next call.
				meshBuilder.Clear();
			}
		}
	}
}
