using UnityEngine;

/// <summary>
/// Something placed on the track from a prefab: pickups, obstacles, traps, decorations. Items come
/// from ItemPool, get their parameters (defaults, then the saved ones through Serialize, then
/// random attributes) and Init; when their chunk goes away they are Reset and pooled again.
/// </summary>
public class Item : MonoBehaviour, IDataSerializable {
	#region Public members
	public string		itemId;
	public ItemType		itemType;
	/// <summary>
	/// Big objects are placed apart from the others.
	/// </summary>
	public bool			bigObject;
	/// <summary>
	/// A symmetric item looks the same mirrored, so a mirrored placement is turned back.
	/// </summary>
	public bool			symmetric;
	/// <summary>
	/// Sphere (offset from the item, radius) that must stay clear of other items when placed.
	/// </summary>
	public Vector3		spanwerCheckOffset;
	public float		spanwerCheckRadius		= 1.0f;
	public Vector3		spawnerOffset;
	public float		spawnerMinSidewallDistance;
	/// <summary>
	/// Child that carries the visible model, for items that spin or swap it.
	/// </summary>
	public Transform	rotateTransform;
	#endregion

	[HideInInspector]
	public Transform	trans;
	/// <summary>
	/// The chunk the item was placed on; null while pooled.
	/// </summary>
	[HideInInspector]
	public TrackChunkBehavior attachedChunk;

	private Collider[]	colliders;

	public virtual void Awake() {
		trans		= transform;
		colliders	= GetComponentsInChildren<Collider>(true);
	}

	////////////////////////////////////////////////////////////////////
	// Parameters
	////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Puts the named children where the segment's editor left them.
	/// </summary>
	public void LoadEditableTransforms(ItemReferenceEditableTransform[] editableTransforms) {
		if (editableTransforms == null) {
			return;
		}

		for (int i = 0; i < editableTransforms.Length; ++i) {
			Transform child = transform.Find(editableTransforms[i].name);
			if (child != null) {
				child.localPosition	= editableTransforms[i].localPosition;
				child.localRotation	= editableTransforms[i].localRotation;
				child.localScale	= editableTransforms[i].localScale;
			}
		}
	}

	/// <summary>
	/// Sets the serialized parameters to the item's defaults, before the saved ones are read.
	/// </summary>
	public virtual void LoadDefaultParameters() {
	}

	/// <summary>
	/// Varies the parameters of a placed item from the placer's generator, so the same seed
	/// gives the same items.
	/// </summary>
	public virtual void RandomizeAttributes(RandomGenerator rnd) {
	}

	public virtual void Serialize(DataSerializer dataSerializer) {
	}

	////////////////////////////////////////////////////////////////////
	// Life in the pool
	////////////////////////////////////////////////////////////////////
	public void Init() {
		OnInit();
	}

	/// <summary>
	/// Called when the item goes back to the pool.
	/// </summary>
	public void Reset() {
		attachedChunk = null;
		OnReset();
	}

	protected virtual void OnInit() {
	}

	protected virtual void OnReset() {
	}

	////////////////////////////////////////////////////////////////////
	// Colliders
	////////////////////////////////////////////////////////////////////
	public void DisableColliders() {
		SetCollidersEnabled(false);
	}

	public void EnableColliders() {
		SetCollidersEnabled(true);
	}

	private void SetCollidersEnabled(bool enabled) {
		if (colliders == null) {
			colliders = GetComponentsInChildren<Collider>(true);
		}
		for (int i = 0; i < colliders.Length; ++i) {
			colliders[i].enabled = enabled;
		}
	}

	////////////////////////////////////////////////////////////////////
	// Gizmos
	////////////////////////////////////////////////////////////////////
	public virtual void OnDrawGizmos() {
	}

	public virtual void OnDrawGizmosSelected() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position + spanwerCheckOffset, spanwerCheckRadius);
	}
}
