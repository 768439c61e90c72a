using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A rail placed from a segment: its path points (local to the rail) make a spline, walked by
/// distance, and a square tube mesh with a collider along it.
/// </summary>
public class RailNew : Item
{
	public float meshSize = 1f;
	public Material railMaterial;

	public Spline spline = new Spline();
	private int splineStepCount = 20;

	protected override void OnInit ()
	{
		// Solid until the avatar grinds on it, as Rail.
		if (collider != null)
		{
			collider.isTrigger = false;
		}
	}

	public void InitRail (SegmentItemReferenceRail railReference)
	{
		splineStepCount = Mathf.Max (1, railReference.splineStepCount);

		// The spline takes transforms, so the points become child nodes for the time it samples
		// them.
		List<Transform> nodes = new List<Transform> ();
		if (railReference.path != null)
		{
			for (int i = 0; i < railReference.path.Length; i++)
			{
				GameObject node = new GameObject (string.Format ("node-{0}", i));
				node.transform.parent = transform;
				node.transform.localPosition = railReference.path [i].position;
				nodes.Add (node.transform);
			}
		}
		spline.Update (nodes);
		for (int i = 0; i < nodes.Count; i++)
		{
			DestroyImmediate (nodes [i].gameObject);
		}

		Mesh mesh = GetMesh ();
		MeshFilter meshFilter = GetComponent<MeshFilter> ();
		if (meshFilter == null)
		{
			meshFilter = gameObject.AddComponent<MeshFilter> ();
		}
		meshFilter.mesh = mesh;
		MeshRenderer meshRenderer = GetComponent<MeshRenderer> ();
		if (meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer> ();
		}
		meshRenderer.sharedMaterial = railMaterial;
		MeshCollider meshCollider = GetComponent<MeshCollider> ();
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider> ();
		}
		meshCollider.sharedMesh = mesh;
	}

	/// <summary>
	/// One ring of four corners per step along the spline, joined ring to ring.
	/// </summary>
	private Mesh GetMesh ()
	{
		float half = meshSize / 2;
		Vector3[] corners = new Vector3[] {
			new Vector3 (-half, half, 0), new Vector3 (half, half, 0), new Vector3 (half, -half, 0), new Vector3 (-half, -half, 0)
		};

		Vector3[] vertices = new Vector3[(splineStepCount + 1) * 4];
		List<int> triangles = new List<int> ();
		for (int step = 0; step <= splineStepCount; step++)
		{
			Vector3 point = transform.InverseTransformPoint (spline.GetPointAtDistance (spline.lengthTotal * step / splineStepCount));
			for (int c = 0; c < 4; c++)
			{
				vertices [step * 4 + c] = point + corners [c];
			}
			if (step > 0)
			{
				int prev = (step - 1) * 4;
				int cur = step * 4;
				for (int c = 0; c < 4; c++)
				{
					int n = (c + 1) % 4;
					triangles.Add (prev + c);
					triangles.Add (cur + c);
					triangles.Add (cur + n);
					triangles.Add (prev + c);
					triangles.Add (cur + n);
					triangles.Add (prev + n);
				}
			}
		}

		Mesh mesh = new Mesh ();
		mesh.vertices = vertices;
		mesh.triangles = triangles.ToArray ();
		mesh.uv = new Vector2[vertices.Length];
		return mesh;
	}
}
