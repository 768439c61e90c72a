// Stand-in for Unity's Renderer: enabled, its materials (reading `material` gives this renderer its own copy) and world bounds. Nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] materials = new Material[0];
		private Material ownMaterial;

		public Material sharedMaterial
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length == 0) materials = new Material[1];
				materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materials.Clone(); }
		}

		// The first read copies the shared material for this renderer alone; later reads return that copy.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared == null || !ReferenceEquals(shared, ownMaterial))
				{
					ownMaterial = shared != null ? new Material(shared) : new Material(Shader.Find("Diffuse"));
					ownMaterial.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
					sharedMaterial = ownMaterial;
				}
				return ownMaterial;
			}
		}

		// The world box around the mesh the object's MeshFilter holds, or a point at the object's position.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				return WorldBounds(transform, filter != null ? filter.sharedMesh : null);
			}
		}

		internal override void ResetForClone(GameObject newOwner)
		{
			base.ResetForClone(newOwner);
			ownMaterial = null;
		}

		// The axis-aligned world box around the eight corners of the mesh's local box (its vertices' extent).
		internal static Bounds WorldBounds(Transform t, Mesh mesh)
		{
			if (mesh == null || mesh.vertices.Length == 0) return new Bounds(t.position, Vector3.zero);
			Vector3 min = mesh.vertices[0], max = mesh.vertices[0];
			foreach (Vector3 v in mesh.vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			Vector3 wMin = Vector3.zero, wMax = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
				Vector3 w = t.TransformPoint(corner);
				wMin = i == 0 ? w : Vector3.Min(wMin, w);
				wMax = i == 0 ? w : Vector3.Max(wMax, w);
			}
			Bounds b = new Bounds();
			b.SetMinMax(wMin, wMax);
			return b;
		}
	}
}
