using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives objects their own copy of a shared material, so changing it (a scrolled texture offset) changes only that object.
/// A copy asked for again is handed back as it is, so an object that takes its material again keeps one copy.
/// </summary>
public class MaterialInstancePool : MonoBehaviorSingletonCreate<MaterialInstancePool>
{
	private readonly HashSet<Material> instances = new HashSet<Material>();

	public Material GetMaterialInstance(Material material)
	{
		if (material == null || instances.Contains(material))
		{
			return material;
		}
		Material instance = new Material(material);
		instance.name = material.name + " (Instance)";
		instances.Add(instance);
		return instance;
	}
}
