/*
 * Base for extra sidewall geometry built per track chunk. The public GenerateMesh compares this
 * generator with the previous chunk's. On a change it first lets the old generator close off, then
 * lets this one open, and it always ends with the per-chunk protected GenerateMesh. Every hook and
 * Serialize is empty here, so subclasses supply the geometry.
 */
using UnityEngine;

public class ExtraSidewallMeshGenerator : IDataSerializable
{
	public ExtraSidewallMeshGeneratorType type;

	public ExtraSidewallMeshGenerator(ExtraSidewallMeshGeneratorType type)
	{
		this.type = type;
	}

	public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
	{
		ExtraSidewallMeshGenerator lastSidewallMeshGenerator = null;
		if(lastChunk != null)
		{
			lastSidewallMeshGenerator = lastChunk.extraSidewallMeshGenerator;
		}
		ExtraSidewallMeshGenerator newSidewallMeshGenerator = this;
		// A reference comparison: two distinct instances of the same type still count as a change.
		// With no previous chunk or generator, only the start hook runs.
		if(lastSidewallMeshGenerator != newSidewallMeshGenerator)
		{
			if(lastSidewallMeshGenerator != null)
			{
				lastSidewallMeshGenerator.OnEndGeneratorType(newSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
			}
			newSidewallMeshGenerator.OnStartGeneratorType(lastSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
		}
		GenerateMesh(builder, trackPoints, trackMaterial, chunk);
	}

	protected virtual void OnStartGeneratorType(ExtraSidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
	{
	}

	protected virtual void OnEndGeneratorType(ExtraSidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
	{
	}

	protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
	{
	}

	public virtual void Serialize (DataSerializer dataSerializer)
	{
	}
}
