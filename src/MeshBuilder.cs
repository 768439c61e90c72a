/*
 * Builds a Unity Mesh one row of vertices at a time, for strips such as a track surface, its
 * sidewalls and loose quads. Each Start call adds a first row with no triangles. Each matching Add
 * call adds the next row and joins it to the row before with two triangles per gap, using the
 * running index vo. Track, shared-quad and hill rows also record seam vertices in
 * sidewallConnectors, whose normals and tangents GetMesh averages after RecalculateNormals. Call
 * CreateNewMesh or ReuseMesh before each build, because GetMesh clears only the geometry lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshBuilder
{
	public enum TriangleOrder { Clockwise, Counterclockwise }

	/// <summary>
	/// Vertices, UVs and colors grow in lockstep, since every Start and Add call appends the same
	/// count to each, so index i refers to one vertex in all three.
	/// </summary>
	protected List<Vector3> vertices = new List<Vector3>();
	protected List<Vector2> uvs = new List<Vector2>();
	protected List<Color32> colors = new List<Color32>();
	protected List<int>	triangles = new List<int>();

	/// <summary>
	/// Filled by the Add calls only under high-quality shading, but always by AddQuadNCT; GetMesh
	/// assigns it only when its count equals the vertex count.
	/// </summary>
	protected List<Vector4> tangents = new List<Vector4>();

	/// <summary>
	/// Merging pairs entry i with entry i + Count/2, so the first and second halves must line up.
	/// With track rows at 0 and 4 the list is [0,3,4,7], which pairs 0 with 4 and 3 with 7.
	/// </summary>
	protected List<int> sidewallConnectors = new List<int>();
	/// <summary>
	/// Set only by StartSharedQuads4 and StartSidewallHill; both merge passes do nothing while it
	/// is false.
	/// </summary>
	protected bool mergeSidewall;
	/// <summary>
	/// Grows by 4 for each default track row, so after n rows it is 4n; SmoothTrackEndpoints uses
	/// it to find the last row, assuming track vertices start at index 0.
	/// </summary>
	protected int trackEndOffset;

	private Vector3 startNormal, endNormal;

	private Mesh mesh;
	/// <summary>
	/// Index that the next appended vertex receives; the previous row sits just below it.
	/// </summary>
	private int vo;
	/// <summary>
	/// Value of vo at the latest Start call that sets it; Add calls compare against it to spot the
	/// first Add after that Start.
	/// </summary>
	private int sidewallVertexOffset;

	public MeshBuilder()
	{
	}

	/// <summary>
	/// Resets all builder state and drops the mesh, so GetMesh will allocate a new one.
	/// </summary>
	public void CreateNewMesh()
	{
		mesh = null;
		vo = 0;
		sidewallVertexOffset = 0;
		trackEndOffset = 0;
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();
		sidewallConnectors.Clear();
		tangents.Clear();
		mergeSidewall = false;
	}

	/// <summary>
	/// Same reset as CreateNewMesh, but keeps the given mesh, emptied, so GetMesh refills it; the
	/// argument must not be null.
	/// </summary>
	public void ReuseMesh(Mesh mesh)
	{
		this.mesh = mesh;
		mesh.Clear();
		vo = 0;
		sidewallVertexOffset = 0;
		trackEndOffset = 0;
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();
		sidewallConnectors.Clear();
		tangents.Clear();
		mergeSidewall = false;
	}

	public void SetTrackNormalEndpoints(Vector3 startNormal, Vector3 endNormal)
	{
		this.startNormal = startNormal.normalized;
		this.endNormal = endNormal.normalized;
	}

	/// <summary>
	/// The tangent's w component is set to 0.
	/// </summary>
	private Vector4 GetTangent(Vector3 v)
	{
		return new Vector4(v.x, v.y, v.z, 0);
	}

	/// <summary>
	/// First 4-vertex track row; it adds no triangles or tangents and records its outer vertices
	/// (first and fourth) as connectors.
	/// </summary>
	public void StartDefaultTrack(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);
		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);
		sidewallConnectors.Add(vo);
		sidewallConnectors.Add(vo+3);

		vo += 4;
		trackEndOffset += 4;
	}

	public void AddDefaultTrack(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);

		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		// Three quads join previous row vo-4..vo-1 to the new row vo..vo+3. With vo=4 the first
		// quad is (1,0,4),(4,5,1).
		triangles.Add(vo - 3);
		triangles.Add(vo - 4);
		triangles.Add(vo);
		triangles.Add(vo);
		triangles.Add(vo + 1);
		triangles.Add(vo - 3);

		triangles.Add(vo - 2);
		triangles.Add(vo - 3);
		triangles.Add(vo + 1);
		triangles.Add(vo + 1);
		triangles.Add(vo + 2);
		triangles.Add(vo - 2);

		triangles.Add(vo - 1);
		triangles.Add(vo - 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 3);
		triangles.Add(vo - 1);

		sidewallConnectors.Add(vo);
		sidewallConnectors.Add(vo+3);

		if (QualityManager.HasHighQualityShading())
		{
			// tangent
			Vector3 tangent = (p1 - vertices[vo-4]).normalized;
			Vector4 t = GetTangent(tangent);
			if (vo == 4)
			{
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
			}
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
		}

		vo += 4;
		trackEndOffset += 4;
	}

	public void StartSharedQuads4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p5, 
								  Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5, 
								  Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);
		vertices.Add(p5);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		colors.Add(c5);

		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);
		uvs.Add(uv5);

		sidewallConnectors.Add(vo);
		// The connectors are the row's first and fifth vertices.
		sidewallConnectors.Add(vo+4);

		mergeSidewall = true;

		sidewallVertexOffset = vo;
		vo += 5;
	}

	public void AddSharedQuads4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p5, 
								Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5,
								Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);
		vertices.Add(p5);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		colors.Add(c5);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);
		uvs.Add(uv5);
		
		// Four quads join the two 5-vertex rows; with vo=5 the first is (1,0,5),(5,6,1).
		triangles.Add(vo - 4);
		triangles.Add(vo - 5);
		triangles.Add(vo);
		triangles.Add(vo);
		triangles.Add(vo + 1);
		triangles.Add(vo - 4);
		
		triangles.Add(vo - 3);
		triangles.Add(vo - 4);
		triangles.Add(vo + 1);
		triangles.Add(vo + 1);
		triangles.Add(vo + 2);
		triangles.Add(vo - 3);
		
		triangles.Add(vo - 2);
		triangles.Add(vo - 3);
		triangles.Add(vo + 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 3);
		triangles.Add(vo - 2);

		triangles.Add(vo - 1);
		triangles.Add(vo - 2);
		triangles.Add(vo + 3);
		triangles.Add(vo + 3);
		triangles.Add(vo + 4);
		triangles.Add(vo - 1);

		sidewallConnectors.Add(vo);
		sidewallConnectors.Add(vo+4);

		if (QualityManager.HasHighQualityShading())
		{
			// tangent
			Vector3 tangent = (p1 - vertices[vo - 5]).normalized;
			Vector4 t = GetTangent(tangent);
			// True only on the first Add after StartSharedQuads4, which then back-fills tangents
			// for the start row.
			if (vo == sidewallVertexOffset+5)
			{
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
			}
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
		}

		vo += 5;
	}

	/// <summary>
	/// Four-vertex start row with no connectors; it leaves mergeSidewall unchanged.
	/// </summary>
	public void StartSidewallWall(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								 Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		sidewallVertexOffset = vo;
		vo += 4;
	}

	public void AddSidewallWall(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		// Only the gaps between columns 0–1 and 2–3 are joined, leaving 1–2 open. With vo=4:
		// (1,0,4),(4,5,1) and (3,2,6),(6,7,3).
		triangles.Add(vo - 3);
		triangles.Add(vo - 4);
		triangles.Add(vo);
		triangles.Add(vo);
		triangles.Add(vo + 1);
		triangles.Add(vo - 3);

		triangles.Add(vo - 1);
		triangles.Add(vo - 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 3);
		triangles.Add(vo - 1);

		if (QualityManager.HasHighQualityShading())
		{
			// tangent
			Vector3 tangent = (p1 - vertices[vo - 4]).normalized;
			Vector4 t = GetTangent(tangent);
			if (vo == sidewallVertexOffset+4)
			{
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
			}
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
		}

		vo += 4;
	}

	public void StartSidewallHill(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								 Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		// The hill's seam vertices are the middle two of the row.
		sidewallConnectors.Add(vo+1);
		sidewallConnectors.Add(vo+2);

		sidewallVertexOffset = vo;
		vo += 4;

		mergeSidewall = true;
	}

	public void AddSidewallHill(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
								Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		// Same two-quad pattern as AddSidewallWall.
		triangles.Add(vo - 3);
		triangles.Add(vo - 4);
		triangles.Add(vo);
		triangles.Add(vo);
		triangles.Add(vo + 1);
		triangles.Add(vo - 3);

		triangles.Add(vo - 1);
		triangles.Add(vo - 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 2);
		triangles.Add(vo + 3);
		triangles.Add(vo - 1);

		sidewallConnectors.Add(vo+1);
		sidewallConnectors.Add(vo+2);

		if (QualityManager.HasHighQualityShading())
		{
			// tangent
			Vector3 tangent = (p1 - vertices[vo - 4]).normalized;
			Vector4 t = GetTangent(tangent);
			if (vo == sidewallVertexOffset+4)
			{
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
				tangents.Add(t);
			}
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
			tangents.Add(t);
		}

		vo += 4;
	}

	/// <summary>
	/// Stand-alone quad that does not join any earlier row; order picks the winding. With vo=8,
	/// Clockwise gives (8,9,10),(10,11,8).
	/// </summary>
	public void AddQuadNCT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, 
						   Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
						   TriangleOrder order)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		
		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		if (order == TriangleOrder.Clockwise)
		{
			triangles.Add(vo);
			triangles.Add(vo + 1);
			triangles.Add(vo + 2);

			triangles.Add(vo + 2);
			triangles.Add(vo + 3);
			triangles.Add(vo);
		}
		else
		{
			triangles.Add(vo + 2);
			triangles.Add(vo + 1);
			triangles.Add(vo);
			
			triangles.Add(vo);
			triangles.Add(vo + 3);
			triangles.Add(vo + 2);
		}

		// Each vertex gets the direction to the next corner; p4 reuses p4-p3.
		tangents.Add(GetTangent((p2 - p1).normalized));
		tangents.Add(GetTangent((p3 - p2).normalized));
		tangents.Add(GetTangent((p4 - p3).normalized));
		tangents.Add(GetTangent((p4 - p3).normalized));

		vo += 4;
	}

	/// <summary>
	/// Two-vertex start row, so each AddSharedQuads1 call adds one quad.
	/// </summary>
	public void StartSharedQuads1(Vector3 p1, Vector3 p2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		
		colors.Add(c1);
		colors.Add(c2);
		
		uvs.Add(uv1);
		uvs.Add(uv2);

		sidewallVertexOffset = vo;
		vo += 2;
	}

	public void AddSharedQuads1(Vector3 p1, Vector3 p2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2)
	{
		vertices.Add(p1);
		vertices.Add(p2);
		
		colors.Add(c1);
		colors.Add(c2);
		
		uvs.Add(uv1);
		uvs.Add(uv2);

		// With vo=2 the quad is (1,0,2),(2,3,1).
		triangles.Add(vo - 1);
		triangles.Add(vo - 2);
		triangles.Add(vo);
		triangles.Add(vo);
		triangles.Add(vo + 1);
		triangles.Add(vo - 1);

		if (QualityManager.HasHighQualityShading())
		{
			// tangent
			Vector3 tangent = (p1 - vertices[vo - 2]).normalized;
			Vector4 t = GetTangent(tangent);
			if (vo == sidewallVertexOffset+2)
			{
				tangents.Add(t);
				tangents.Add(t);
			}
			tangents.Add(t);
			tangents.Add(t);
		}

		vo += 2;
	}

	/// <summary>
	/// Needs mesh set and its normals already computed. It sets the first four normals to
	/// startNormal after any track row, and the last four to endNormal only after more than one row
	/// (trackEndOffset &gt; 4).
	/// </summary>
	protected void SmoothTrackEndpoints()
	{
		Vector3[] normals = mesh.normals;
		
		if (trackEndOffset > 0)
		{
			normals[0] = startNormal;
			normals[1] = startNormal;
			normals[2] = startNormal;
			normals[3] = startNormal;
		}

		if (trackEndOffset > 4)
		{
			normals[trackEndOffset-1] = endNormal;
			normals[trackEndOffset-2] = endNormal;
			normals[trackEndOffset-3] = endNormal;
			normals[trackEndOffset-4] = endNormal;
		}

		mesh.normals = normals;
	}

	protected void SmoothSidewallTangents()
	{
		// An odd count cannot be split into pairs, so it logs a warning and skips the merge.
		if (sidewallConnectors.Count%2 != 0)
		{
			Debug.LogWarning("Missing sidewall vertices to merge: " + sidewallConnectors.Count);
			return;
		}

		if (mergeSidewall)
		{
			for (int i = 0; i < sidewallConnectors.Count/2; ++i)
			{
				int i1 = sidewallConnectors[i];
				int i2 = sidewallConnectors[i + sidewallConnectors.Count/2];
				
				Vector4 t1 = tangents[i1];
				Vector4 t2 = tangents[i2];
				
				// Sums the pair and normalizes it; w stays 0 because GetTangent sets it to 0.
				// Every connector index must already have a tangent entry.
				Vector4 n = (t1 + t2).normalized;
				
				tangents[i1] = n;
				tangents[i2] = n;
			}
		}
	}

	protected void MergeSidewallNormals()
	{
		if (sidewallConnectors.Count%2 != 0)
		{
			Debug.LogWarning("Missing sidewall vertices to merge: " + sidewallConnectors.Count);
			return;
		}

		// Same halves pairing as SmoothSidewallTangents, applied to the mesh normals.
		if (mergeSidewall)
		{
			Vector3[] normals = mesh.normals;
			
			for (int i = 0; i < sidewallConnectors.Count/2; ++i)
			{
				int i1 = sidewallConnectors[i];
				int i2 = sidewallConnectors[i + sidewallConnectors.Count/2];
				
				Vector3 n1 = normals[i1];
				Vector3 n2 = normals[i2];
				
				Vector3 mid = Vector3.Normalize(n1 + n2);
				
				normals[i1] = mid;
				normals[i2] = mid;
			}
			
			mesh.normals = normals;
		}
	}

	public Mesh GetMesh()
	{
		if (mesh == null)
		{
			mesh = new Mesh();
		}

		// Vertices are set before triangles because Unity checks triangle indices against the
		// current vertex count.
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.colors32 = colors.ToArray();
		mesh.triangles = triangles.ToArray();

		if (QualityManager.HasHighQualityShading())
		{
			// Normals are recalculated first because the endpoint and seam passes overwrite parts
			// of them. The seam merge runs last, so connectors in the first track row average the
			// startNormal values.
			mesh.RecalculateNormals();
			SmoothTrackEndpoints();
			MergeSidewallNormals();

			SmoothSidewallTangents();

			if (tangents.Count == vertices.Count)
			{
				mesh.tangents = tangents.ToArray();
			}
		}

		// Tangents, connectors, vo and trackEndOffset are left in place, so the next build must
		// start with CreateNewMesh or ReuseMesh.
		vertices.Clear();
		uvs.Clear();
		colors.Clear();
		triangles.Clear();

		Mesh m = mesh;
		// Forgetting the mesh makes a later GetMesh without ReuseMesh create a new Mesh.
		mesh = null;
		return m;
	}

	public bool IsEmpty()
	{
		// Becomes true again after GetMesh, which clears vertices.
		return vertices.Count == 0;
	}

	/// <summary>
	/// Forgets only the mesh reference; the lists and offsets are left as they are.
	/// </summary>
	public void Clear()
	{
		mesh = null;
	}
}
