// Stand-in for Unity's MeshFilter: the object's mesh (reading `mesh` gives this filter its own copy).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		private Mesh ownMesh;

		// The first read copies the shared mesh (or makes an empty one) for this filter alone; later reads return that copy.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || !ReferenceEquals(sharedMesh, ownMesh))
				{
					ownMesh = sharedMesh != null ? Copy(sharedMesh) : new Mesh();
					sharedMesh = ownMesh;
				}
				return ownMesh;
			}
			set { sharedMesh = value; ownMesh = value; }
		}

		internal override void ResetForClone(GameObject newOwner)
		{
			base.ResetForClone(newOwner);
			ownMesh = null;
		}

		private static Mesh Copy(Mesh source)
		{
			Mesh copy = Object.Instantiate(source);
			foreach (FieldInfo f in typeof(Mesh).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.GetValue(copy) is Array a) f.SetValue(copy, a.Clone());
			copy.name = source.name + " Instance";
			return copy;
		}
	}
}
