/*
 * Tutorial door item with two leaves. Awake records their local positions and OnInit restores them
 * and clears the open timer; activation tells the tutorial track generator that the step end is
 * reached, and while active the leaves slide apart along local x, door1 toward -x and door2 toward
 * +x, each by up to deltaPosition over timeToOpen seconds.
 */
using UnityEngine;

public class TutorialDoor : ItemActivable {
	#region Public Members
	public Transform	door1;
	public Transform	door2;
	public float		timeToOpen		= 1.0f;
	public float		deltaPosition	= 7.5f;
	#endregion
	
	#region Private attributes
	private Vector3	door1DefaultPosition;
	private Vector3	door2DefaultPosition;
	private float	openTime;
	#endregion
	

	////////////////////////////////////////////////////////////////////
	// Awake
	////////////////////////////////////////////////////////////////////
	public override void Awake() {
		base.Awake();
		door1DefaultPosition	= door1.localPosition;
		door2DefaultPosition	= door2.localPosition;
	}
	
	////////////////////////////////////////////////////////////////////
	// OnInit
	////////////////////////////////////////////////////////////////////
	protected override void OnInit() {
		base.OnInit();
		door1.localPosition		= door1DefaultPosition;
		door2.localPosition		= door2DefaultPosition;
		openTime				= 0.0f;
	}
	
	////////////////////////////////////////////////////////////////////
	// OnItemActivated
	////////////////////////////////////////////////////////////////////
	protected override void OnItemActivated() {
		TutorialTrackGenerator.Instance.StepEndReached();
	}

	////////////////////////////////////////////////////////////////////
	// OnItemActivableUpdate
	////////////////////////////////////////////////////////////////////
	protected override void OnItemActivableUpdate() {
		if (itemActive) {
			openTime				+= Time.deltaTime;
			// Lerp clamps its fraction, so after timeToOpen the leaves stay fully open; with 1 s
			// and 7.5 units each leaf is 3.75 units out at 0.5 s.
			door1.localPosition		= door1DefaultPosition - new Vector3(Mathf.Lerp(0.0f, deltaPosition, openTime / timeToOpen), 0.0f, 0.0f);
			door2.localPosition		= door2DefaultPosition + new Vector3(Mathf.Lerp(0.0f, deltaPosition, openTime / timeToOpen), 0.0f, 0.0f);
		}
	}
}
