/*
 * Keeps a bounded list of spheres, oldest first, and tests whether a new sphere would overlap any
 * of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPlacerSpheresCollection
{
	public struct Sphere
	{
		public Vector3 position;
		public float radius;

		public Sphere(Vector3 position, float radius)
		{
			this.position = position;
			this.radius = radius;
		}
	}

	private List<Sphere> spheres;
	private int maxSpheres;

	public ItemPlacerSpheresCollection(int maxSpheres)
	{
		this.maxSpheres = maxSpheres;
		this.spheres = new List<Sphere>(maxSpheres);
	}

	public void AddSphere(Vector3 position, float radius)
	{
		if(radius <= 0)
		{
			return;
		}

		// At capacity the oldest sphere is dropped, so only the latest maxSpheres spheres are
		// kept.
		if(this.spheres.Count == this.maxSpheres)
		{
			this.spheres.RemoveAt(0);
		}
		this.spheres.Add(new Sphere(position, radius));
	}

	public void Clear()
	{
		this.spheres.Clear();
	}

	public bool CheckSphere(Vector3 position, float radius)
	{
		for (int i = 0; i < this.spheres.Count; i++)
		{
			// Compares squared distance with the squared radius sum, so no square root is needed.
			// Spheres that exactly touch do not count: radii 1 and 2 with centres 3 apart give 9 <
			// 9, which is false.
			if ((this.spheres[i].position - position).sqrMagnitude < (this.spheres[i].radius + radius) * (this.spheres[i].radius + radius))
			{
				return true;
			}
		}
		return false;
	}
}
