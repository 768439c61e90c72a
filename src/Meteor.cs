using UnityEngine;

/// <summary>
/// A meteor of the meteor shower: it falls straight along its forward onto its target chunk, where
/// it explodes and, if told to, leaves an item on the chunk (one that explodes when touched, or
/// when the player comes near); then it goes back to the MeteorPool (inactive).
/// </summary>
public class Meteor : MonoBehaviour
{
	public float speed = 150f;

	[HideInInspector]
	public TrackChunk targetChunk;
	[HideInInspector]
	public bool createMeteorItem;
	[HideInInspector]
	public bool meteorItemExplodesWhenPlayerNear;

	public void Update()
	{
		if (PauseManager.Pause)
		{
			return;
		}

		transform.position += transform.forward * speed * Time.deltaTime;

		TrackChunkHitInfo hitInfo;
		if (targetChunk == null || (targetChunk.IsPointInside(transform.position, out hitInfo) && hitInfo.hitDistance <= 0f))
		{
			Land();
		}
	}

	private void Land()
	{
		MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayExplosion(transform.position);
		TrackChunkBehavior chunkBehavior = targetChunk != null ? MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkBehavior(targetChunk) : null;
		if (chunkBehavior != null)
		{
			TrackChunkHitInfo hitInfo = targetChunk.CalculateHitInfo(transform.position);
			string itemId = createMeteorItem ? (meteorItemExplodesWhenPlayerNear ? ItemIds.ITEM_ID_METEOR_EXPLODE_PLAYER_NEAR : ItemIds.ITEM_ID_METEOR_EXPLODE_TOUCHED) : ItemIds.ITEM_ID_METEOR_CRATER;
			Item item = MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem(itemId, hitInfo.hitPoint, Quaternion.LookRotation(hitInfo.hitForward, hitInfo.hitNormal), transform.localScale, false);
			if (item != null)
			{
				chunkBehavior.AddItem(item);
			}
		}
		targetChunk = null;
		gameObject.SetActive(false);
	}
}
