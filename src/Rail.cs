/*
 * Builds a rail mesh with a square cross-section from the GameObject's child transforms, either
 * one ring per child node or rings sampled along a spline fitted to them, and gives it a solid
 * MeshCollider. Because it runs in edit mode, Start and Update keep the mesh rebuilt while nodes
 * are moved in the editor. At play time Start builds once, saves the node local positions and
 * destroys the node objects. On contact with the avatar the collider becomes a trigger until the
 * avatar leaves, and the distance from the contact point to the second node is kept for callers to
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Rail : Item
{

	/// <summary>
	/// Vertices per cross-section ring, one per corner of the square; getMesh also uses it as the
	/// stride between rings.
	/// </summary>
	private const int numberOfFaces = 4;
	
	/// <summary>
	/// LINE places one ring at each node, turned by that node's rotation; any other value samples
	/// rings along the spline without rotation.
	/// </summary>
	public MountOver mountOver;
	/// <summary>
	/// Side length of the square cross-section; getMesh puts the corners at plus or minus half of
	/// it.
	/// </summary>
	public float meshSize = 1f;
	/// <summary>
	/// Ring count for the spline mesh and sample count for the spline gizmo.
	/// </summary>
	public int splineStepCount = 100;
	public Color railColor = Color.blue;
	public bool addCollider = true;
	public float colliderScale = 1f;
	/// <summary>
	/// When true, the edit-mode Update rebuilds the mesh every frame.
	/// </summary>
	public bool alwaysUpdate = true;
	public bool drawNodes = true;
	public bool drawLines = true;
	public bool drawSplines = true;
	public Material railMaterial;
	/// <summary>
	/// Multiplier on splineStepCount for the collider mesh; together with colliderScale it decides
	/// whether the collider reuses the render mesh.
	/// </summary>
	public float qualityLodForCollider = 1f;
	
	/// <summary>
	/// Last mesh built by getMesh, overwritten on each call, so after RegenerateMesh it may hold
	/// the collider mesh rather than the render mesh.
	/// </summary>
	private Mesh mesh;
	/// <summary>
	/// Node transforms in hierarchy order, filled by UpdatePath and emptied at play time once Start
	/// has destroyed them.
	/// </summary>
	private readonly List<Transform> nodes = new List<Transform>();
	public Spline spline = new Spline();
	/// <summary>
	/// Local positions of the nodes, saved at play-time Start before the node objects are
	/// destroyed; only set when playing.
	/// </summary>
	private Vector3[] nodesPos;
	private Transform transf;
	/// <summary>
	/// Cached by the last avatar contact and returned by GetDistanceFromContactPoint.
	/// </summary>
	private float disFromContactPoint;
	
	
	private void Start ()
	{
		// transf must be set before RegenerateMesh, since getMesh and the gizmo code read it.
		transf = transform;
		UpdatePath ();
		RegenerateMesh ();
		
		// At play time the nodes are only needed to build the spline and mesh, so their positions
		// are saved and the objects removed; index r in nodes matches index r in nodesPos.
		if (Application.isPlaying)
		{
			nodesPos = new Vector3[nodes.Count];
			for (int r = 0; r < nodes.Count; r++)
			{
				nodesPos [r] = nodes [r].localPosition;
				DestroyImmediate (nodes [r].gameObject);
			}
			nodes.Clear ();
		}
	}
	
	protected override void OnInit ()
	{
		// The rail starts solid and becomes a trigger only while the avatar is on it.
		collider.isTrigger = false;
	}
	
	protected override void OnReset ()
	{
	}

	public void UpdatePath ()
	{
		nodes.Clear ();
		// Returns the root itself and every descendant, not only direct children, so nested
		// objects also become nodes.
		Transform[] trObjInPath = GetComponentsInChildren<Transform> ();
		if (trObjInPath != null)
		{
			int nodeCount = 0;
			for (int i = 0; i < trObjInPath.Length; i++)
			{
				if (trObjInPath [i] != transform)
				{
					// Renames nodes in the order returned, so after each call the names run
					// node-0, node-1 and so on.
					trObjInPath [i].name = string.Format ("node-{0}", nodeCount++);
					nodes.Add (trObjInPath [i]);
				}
			}
		
			spline.Update (nodes);
		}
	}

	public void AddNode ()
	{
		// Refreshes nodes first so the new node is placed after the current last node; with no
		// child nodes the index below is -1 and throws.
		UpdatePath ();
		
		// The new object joins nodes only at the next UpdatePath.
		GameObject objNode = new GameObject (string.Format ("node-{0}", nodes.Count));
		objNode.transform.parent = transform;
		// Placed 10 units along world forward from the last node.
		objNode.transform.position = nodes [nodes.Count - 1].position + Vector3.forward * 10f;
	}
		
	private void Update ()
	{
		if (!Application.isPlaying)
		{
			if (nodes.Count > 0)
			{
				// Pins the first node to the rail origin, so the rail always starts at its own
				// transform.
				nodes [0].localPosition = Vector3.zero;
			}
			
			if (alwaysUpdate)
			{
				RegenerateMesh ();
			}
		}
	}

	public override void OnDrawGizmos ()
	{
		try
		{
			if (nodes.Count > 1)
			{
				if (drawNodes)
				{
					Gizmos.color = Color.green;
					Gizmos.DrawCube (nodes [0].position, Vector3.one / 2);
					for (int nodeId = 1; nodeId < nodes.Count; nodeId++)
					{
						Gizmos.DrawCube (nodes [nodeId].position, Vector3.one / 2);
					}
				}
				
				if (drawLines)
				{
					for (int nodeId = 1; nodeId < nodes.Count; nodeId++)
					{
						Debug.DrawLine (nodes [nodeId - 1].position, nodes [nodeId].position, Color.red);
					}
				}
				
				if (drawSplines)
				{
					int sId;
					// Spline points are mapped through transf.TransformPoint, so they are taken as
					// local to the rail.
					Vector3 previous = spline.GetPointAtDistance (0, out sId);
					float disTotal = spline.lengthTotal;
					float disMove = 0;
				
					// Draws splineStepCount - 1 segments, so the last point sits one step short of
					// the end. Example: length 50 with 100 steps gives steps of 0.5 and a final
					// point at 49.5.
					for (int splineStep = 1; splineStep < splineStepCount; splineStep++)
					{
						disMove += disTotal / splineStepCount;
						Vector3 next = spline.GetPointAtDistance (disMove, out sId);
						Debug.DrawLine (transf.TransformPoint (previous), transf.TransformPoint (next), Color.blue);
					
						previous = next;
					}
				}
			}
		}
		catch 
		{
			//Prevent the exception message on the inspector to appear when the exception appears once
		}
	}

	#region Mesh Methods
	
	public void RegenerateMesh ()
	{
		// Rebuilds nodes and the spline from the hierarchy before meshing, so node edits made in
		// the editor show up.
		UpdatePath ();
		
		Mesh railMesh = getMesh (splineStepCount, meshSize);
		MeshRenderer meshRenderer = GetComponent<MeshRenderer> ();
		if (meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer> ();
		}
		meshRenderer.sharedMaterial = railMaterial;
		if (!Application.isEditor)
		{
			// Reading material here gives this renderer its own material copy, so setting the
			// color does not change the shared asset.
			meshRenderer.material.color = railColor;
		}

		MeshFilter meshFilter = GetComponent<MeshFilter> ();
		if (meshFilter == null)
		{
			meshFilter = gameObject.AddComponent<MeshFilter> ();
		}
		// In edit mode the old mesh is destroyed before it is replaced, since with alwaysUpdate a
		// new mesh is built every frame and old ones would pile up.
		if (!Application.isPlaying && meshFilter.sharedMesh != null && meshFilter.sharedMesh != railMesh)
		{
			DestroyImmediate (meshFilter.sharedMesh);
		}
		meshFilter.mesh = railMesh;
		
		if (addCollider)
		{
			MeshCollider col = gameObject.GetComponent<MeshCollider> ();
			if (col == null)
			{
				col = gameObject.AddComponent<MeshCollider> ();
			}
			
			Mesh oldColliderMesh = col.sharedMesh;
			if (qualityLodForCollider == 1 && colliderScale == 1)
			{
				//When the quality is 100% and the scale to apply to the collider is 1, then use the same mesh than the
				// visualization mesh.
				col.sharedMesh = railMesh;
			}
			else
			{
				// Example: 100 steps with quality 0.5 gives 50 rings, and colliderScale 1.2 with
				// meshSize 1 gives a collider 1.2 wide. The cast truncates the ring count.
				col.sharedMesh = getMesh ((int)(splineStepCount * qualityLodForCollider), meshSize * colliderScale);
			}
			// Same cleanup as for the render mesh, done only when the collider now uses a
			// different mesh.
			if (!Application.isPlaying && oldColliderMesh != null && oldColliderMesh != col.sharedMesh)
			{
				DestroyImmediate (oldColliderMesh);
			}
			col.isTrigger = false;
		}
		else
		{
			MeshCollider col = gameObject.GetComponent<MeshCollider> ();
			if (col != null)
			{
				// DestroyImmediate is used outside play mode because Destroy is not allowed there.
				if (Application.isPlaying)
				{
					Destroy (col);
				}
				else
				{
					DestroyImmediate (col);
				}
			}
		}
	}
	
	private Mesh getMesh (int spSegmentCount, float meshSize)
	{
		float halfMeshSize = meshSize / 2;
		List<Vector3> vertices = new List<Vector3> ();
		List<int> saveTriangles = new List<int> ();
		int counterVertices = 0;
		Vector3[] points = new Vector3[numberOfFaces];
		// Corners of the square at z = 0 in the order top-left, top-right, bottom-right,
		// bottom-left.
		points [0] = new Vector3 (-halfMeshSize, halfMeshSize, 0);
		points [1] = new Vector3 (halfMeshSize, halfMeshSize, 0);
		points [2] = new Vector3 (halfMeshSize, -halfMeshSize, 0);
		points [3] = new Vector3 (-halfMeshSize, -halfMeshSize, 0);
		
		if (mountOver == MountOver.LINE)
		{
			for (int nodeId = 0; nodeId < nodes.Count; nodeId++)
			{
				// Each vertex is the node's offset from the rail root plus a corner turned by the
				// node's rotation, so the cross-section follows each node's orientation.
				vertices.Add (nodes [nodeId].transform.position - transform.position + nodes [nodeId].transform.TransformDirection (points [0]));
				vertices.Add (nodes [nodeId].transform.position - transform.position + nodes [nodeId].transform.TransformDirection (points [1]));
				vertices.Add (nodes [nodeId].transform.position - transform.position + nodes [nodeId].transform.TransformDirection (points [2]));
				vertices.Add (nodes [nodeId].transform.position - transform.position + nodes [nodeId].transform.TransformDirection (points [3]));
				
				if (nodeId == 0)
				{
					// The first ring gets a start cap of two triangles.
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 3);
				}
				
				if (nodeId > 0)
				{
					// Each later ring joins its four corners to the previous ring's vertices
					// (counterVertices - 4 to counterVertices - 1) with two triangles per side,
					// eight in all.
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices - 1);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices - 1);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices - 1);
				}
				
				// Left and right faces
				if (nodeId == nodes.Count - 1)
				{
					// The end cap uses the start cap's winding reversed, so it faces the other
					// way. For n rings (n of 2 or more) the index count is 12 + 24(n - 1): 3 rings
					// give 60 indices, 20 triangles and 12 vertices.
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 2);
				}
				
				counterVertices += numberOfFaces;
			}
		}
		else
		{
			// Mount over spline
			float disTotal = spline.lengthTotal;
			float disMove = 0;
			int sId;
			
			// Rings are spaced length / spSegmentCount apart starting at 0, so the last ring sits
			// one step before the end. Example: length 20 with 4 segments puts rings at 0, 5, 10
			// and 15.
			for (int i = 0; i < spSegmentCount; i++)
			{
				// transform.position is subtracted here and transf.position added back below, so
				// each vertex is the spline point plus an unrotated corner.
				Vector3 meshPoint = (spline.GetPointAtDistance (disMove, out sId) - transform.position);
				
				vertices.Add (transf.position + meshPoint + points [0]);
				vertices.Add (transf.position + meshPoint + points [1]);
				vertices.Add (transf.position + meshPoint + points [2]);
				vertices.Add (transf.position + meshPoint + points [3]);
				
				if (i == 0)
				{
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 3);
				}
				
				if (i > 0)
				{
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices - 3);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices - 1);
					saveTriangles.Add (counterVertices - 2);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices - 1);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices - 4 + 0);
					saveTriangles.Add (counterVertices - 1);
				}
				
				// Left and right faces
				if (i == spSegmentCount - 1)
				{
					saveTriangles.Add (counterVertices + 1);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 2);
					saveTriangles.Add (counterVertices + 0);
					saveTriangles.Add (counterVertices + 3);
					saveTriangles.Add (counterVertices + 2);
				}
				
				counterVertices += numberOfFaces;
				disMove += disTotal / spSegmentCount;
			}
		}
		
		mesh = new Mesh ();
		
		Vector3[] meshVertices = new Vector3[vertices.Count];
		for (int v = 0; v < vertices.Count; v++)
		{
			meshVertices [v] = vertices [v];
		}
		// Vertices are set before triangles, because Unity checks triangle indices against the
		// current vertex count.
		mesh.vertices = meshVertices;
		
		int[] meshTriangles = new int[saveTriangles.Count];
		for (int t = 0; t < saveTriangles.Count; t++)
		{
			meshTriangles [t] = saveTriangles [t];
		}
		
		mesh.triangles = meshTriangles;
		
		// Set UV coordinates
		Vector2[] meshUV = new Vector2[vertices.Count];
		// UVs are set per block of eight vertices (two rings). The first ring gets v = 0 and the
		// second v = 1, with u alternating 0 and 1. Vertices in a leftover partial block keep (0,
		// 0): with 3 rings, 12 / 8 = 1 block, so the third ring stays at (0, 0).
		for (int i = 0; i < (meshUV.Length / (numberOfFaces * 2)); i++)
		{
			meshUV [(i * (numberOfFaces * 2))] = new Vector2 (0, 0);
			meshUV [(i * (numberOfFaces * 2)) + 1] = new Vector2 (1, 0);
			meshUV [(i * (numberOfFaces * 2)) + 2] = new Vector2 (0, 0);
			meshUV [(i * (numberOfFaces * 2)) + 3] = new Vector2 (1, 0);
			meshUV [(i * (numberOfFaces * 2)) + 4] = new Vector2 (0, 1);
			meshUV [(i * (numberOfFaces * 2)) + 5] = new Vector2 (1, 1);
			meshUV [(i * (numberOfFaces * 2)) + 6] = new Vector2 (0, 1);
			meshUV [(i * (numberOfFaces * 2)) + 7] = new Vector2 (1, 1);
		}
		
		mesh.uv = meshUV;
		// Corners are shared by adjacent sides, so the computed normals are averaged across the
		// square's edges.
		mesh.RecalculateNormals ();

		return mesh;
	}
	#endregion

	public void OnCollisionEnterWithAvatar (Vector3 contactPoint)
	{
		// Turning the collider into a trigger stops it from blocking the avatar; OnTriggerExit
		// makes it solid again.
		collider.isTrigger = true;
		disFromContactPoint = getDistanceFromContactPoint (contactPoint);
	}

	private void OnTriggerExit (Collider col)
	{
		collider.isTrigger = false;
	}
	
	private float getDistanceFromContactPoint (Vector3 contactPoint)
	{
		if (nodesPos.Length > 1)
		{
			// Straight-line distance from the second node to the contact point. The node's world
			// position is the root position plus the saved local offset, without the root's
			// rotation or scale.
			return (Vector3.Distance (transf.position + nodesPos [1], contactPoint));
		}
		else
		{
			// With fewer than two saved nodes this logs an error and returns 0.
			Debug.LogError ("Too few nodes on spline to perform the mounting point calculus");
		}
		
		return 0;
	}

	public float GetDistanceFromContactPoint ()
	{
		// Value from the most recent OnCollisionEnterWithAvatar, or 0 before any contact.
		return disFromContactPoint;
	}

	public float GetMeshSize ()
	{
		return meshSize;
	}
}
