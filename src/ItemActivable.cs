using UnityEngine;

/// <summary>
/// An item that springs into action once: when the player (layer 12) enters its trigger. A door
/// opens, a weapon fires; OnInit and a return to the pool make it ready again.
/// </summary>
public class ItemActivable : Item {
	public const int PLAYER_LAYER = 12;

	[HideInInspector]
	public bool itemActive;

	public override void Awake() {
		base.Awake();
	}

	protected override void OnInit() {
		base.OnInit();
		itemActive = false;
		OnItemActivableReset();
	}

	protected override void OnReset() {
		base.OnReset();
		itemActive = false;
		OnItemActivableReset();
	}

	public void OnTriggerEnter(Collider other) {
		if (!itemActive && other.gameObject.layer == PLAYER_LAYER) {
			itemActive = true;
			OnItemActivated();
		}
	}

	public void Update() {
		OnItemActivableUpdate();
	}

	protected virtual void OnItemActivated() {
	}

	protected virtual void OnItemActivableReset() {
	}

	protected virtual void OnItemActivableUpdate() {
	}
}
