using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A chunk of track in the scene: the chunk's mesh (floor, side walls, extra walls) with its
/// collider on the track layer, placed at the chunk's position, and the items and decorations put
/// on it, which go back to their pools when the chunk is removed.
/// </summary>
public class TrackChunkBehavior : MonoBehaviour
{
	public const int TRACK_LAYER = 11;

	/// <summary>
	/// One builder for every chunk: the texture offsets the generators carry from chunk to chunk
	/// are kept by the generators themselves.
	/// </summary>
	private static MeshBuilder meshBuilder = new MeshBuilder();

	public TrackChunk chunk;
	public List<Item> items = new List<Item>();
	public List<GameObject> gameObjects = new List<GameObject>();
	public List<Decoration> decorations = new List<Decoration>();

	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	private MeshCollider meshCollider;

	public static TrackChunkBehavior Create(TrackChunk chunk, TrackChunk lastChunk)
	{
		GameObject go = new GameObject("Chunk-" + chunk.id);
		go.layer = TRACK_LAYER;
		TrackChunkBehavior chunkBehavior = go.AddComponent<TrackChunkBehavior>();
		chunkBehavior.Init(chunk, lastChunk);
		return chunkBehavior;
	}

	public void Init(TrackChunk chunk, TrackChunk lastChunk)
	{
		this.chunk = chunk;
		transform.position = chunk.position;
		transform.rotation = chunk.rotation;

		if (meshFilter == null) {
			meshFilter = gameObject.AddComponent<MeshFilter>();
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}

		BuildMesh(lastChunk);
	}

	/// <summary>
	/// The same steps as the editor preview (TrackChunkEditorBehavior.DrawTrack), kept on the
	/// chunk's own mesh and collider.
	/// </summary>
	private void BuildMesh(TrackChunk lastChunk)
	{
		TrackPoint[] points = TrackPointGeneratorDefault.GeneratePointsDefault(chunk.interpolatedWaypoints);
		TrackMaterial material = MonoBehaviorSingleton<TrackMaterialFactory>.Instance.GetMaterial(chunk.trackType);
		if (points.Length < 2) {
			return;
		}

		Mesh mesh = meshFilter.sharedMesh;
		if (mesh == null) {
			meshBuilder.CreateNewMesh();
		} else {
			meshBuilder.ReuseMesh(mesh);
		}
		meshBuilder.SetTrackNormalEndpoints(chunk.interpolatedWaypoints[0].normal, chunk.interpolatedWaypoints[chunk.interpolatedWaypoints.Length - 1].normal);
		chunk.trackMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
		chunk.sidewallMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
		if (chunk.extraSidewallMeshGenerator != null) {
			chunk.extraSidewallMeshGenerator.GenerateMesh(meshBuilder, points, material, chunk, lastChunk);
		}

		mesh = meshBuilder.GetMesh();
		meshFilter.mesh = mesh;
		meshCollider.sharedMesh = mesh;
		meshRenderer.sharedMaterial = material.material;
	}

	public void AddItem(Item item)
	{
		items.Add(item);
	}

	public void AddGameObject(GameObject go)
	{
		gameObjects.Add(go);
	}

	public void AddDecoration(Decoration decoration)
	{
		decorations.Add(decoration);
	}

	/// <summary>
	/// Items go back to the pool and other loose objects are destroyed; decorations are handed back
	/// by whoever placed them (see TrackGenerator.OnChunkRemoved) before this runs.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null) {
				MonoBehaviorSingleton<ItemPool>.Instance.ReturnInstance(items[i]);
			}
		}
		items.Clear();

		// A loose object made from the item pool (a power-up) goes back to the pool too.
		for (int i = 0; i < gameObjects.Count; i++) {
			if (gameObjects[i] != null) {
				Item item = gameObjects[i].GetComponent<Item>();
				if (item != null) {
					MonoBehaviorSingleton<ItemPool>.Instance.ReturnInstance(item);
				} else {
					Destroy(gameObjects[i]);
				}
			}
		}
		gameObjects.Clear();
		decorations.Clear();
	}

	public bool HasItem(string itemId)
	{
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null && items[i].itemId == itemId) {
				return true;
			}
		}
		return false;
	}

	public bool HasItemType(ItemType itemType)
	{
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null && items[i].itemType == itemType) {
				return true;
			}
		}
		return false;
	}
}
