/*
 * Animates a penguin procedurally. While walking it wobbles on a one-second-period curve cycle
 * sped up 1.75 times; after walking stops the wobble fades out over IDLE_BLEND_TIME, and from 0.35
 * s on it plays one idle action picked when the walking state last changed: a spinning jump, a
 * turn, or nothing. SetWalking picks the action, jump height, turn angle and start time, and
 * resets the local position.
 */
using UnityEngine;

public class PenguinAnimation : MonoBehaviour {
	public enum PenguinAction {
		JUMP = 0,
		TURN = 1,
		NOP = 2
	}
	
	#region Constants
	public const float IDLE_BLEND_TIME = 0.25f;
	public const float JUMP_LENGTH = 0.4f;
	public const float TURN_LENGTH = 0.6f;
	#endregion
	
	#region Public members
	public AnimationCurve xCurve;
	public AnimationCurve yCurve;
	public AnimationCurve zCurve;
	public AnimationCurve jumpCurve;
	public AnimationCurve turnCurve;
	#endregion
	
	#region Private members
	private PenguinAction action = PenguinAction.NOP;
	private bool walking;
	private float jumpHeight;
	private float turnAngle;
	private float nextEventStart;
	private float timeCounter;
	#endregion
	
	#region Cached components
	private Transform trans;
	private Vector3 originalPosition;
	#endregion
	
	#region Monobehaviour
	private void Start() {
		trans = transform;
		originalPosition = trans.localPosition;
	}
	
	private void Update() {
		if (PauseManager.Pause) {
			return;
		}
		
		float t = Time.time * 1.75f;
		// Fraction of the scaled time, in [0, 1), used as the curve phase; it is based on global
		// time, so the wobble phase never restarts.
		float t0 = t - (int)t;
		// Pitch is -10 times the x curve; yaw and roll are curve times 30 minus 15, so a curve
		// value of 0.5 gives 0 degrees.
		Vector3 rot = new Vector3(-10.0f * xCurve.Evaluate(t0), yCurve.Evaluate(t0) * 30.0f - 15.0f, zCurve.Evaluate(t0)  * 30.0f - 15.0f);
		
		if (walking) {
			trans.localRotation = Quaternion.Euler(rot);
			timeCounter = 0.0f;
		} else if (timeCounter < 0.35f) {
			timeCounter += Time.deltaTime;
			// The wobble scales down linearly to zero at 0.25 s; from then until 0.35 s the
			// penguin holds still.
			trans.localRotation = Quaternion.Euler(rot * (1.0f - Mathf.Clamp01(timeCounter / IDLE_BLEND_TIME)));
		} else {
			timeCounter += Time.deltaTime;
			switch (action) {
			case PenguinAction.JUMP:
				// Jump lasts 0.4 s after nextEventStart; outside that window, or when the start is
				// not past 0.35 s, the penguin rests at its original pose.
				if (nextEventStart > 0.35f && timeCounter > nextEventStart && timeCounter < nextEventStart + JUMP_LENGTH) {
					float atime = (timeCounter - nextEventStart) / JUMP_LENGTH; 
					float jumpt = jumpCurve.Evaluate(1.0f - atime);
					// Height is jumpCurve evaluated backwards times jumpHeight, while the yaw adds
					// a full 360-degree spin over the jump.
					trans.localPosition = originalPosition + Vector3.up * jumpCurve.Evaluate(1.0f - atime) * jumpHeight;
					trans.localRotation = Quaternion.Euler(rot * jumpt + Vector3.up * 360.0f* atime);
				} else {
					trans.localPosition = originalPosition;
					trans.localRotation = Quaternion.identity;
				}
				break;
			case PenguinAction.TURN:
				if (nextEventStart > 0.35f && timeCounter > nextEventStart && timeCounter < nextEventStart + TURN_LENGTH) {
					float atime = (timeCounter - nextEventStart) / TURN_LENGTH;
					// Yaw runs from 0 to turnAngle following turnCurve over 0.6 s.
					trans.localRotation = Quaternion.Euler(Vector3.up * turnAngle * turnCurve.Evaluate(atime));
				} else {
					trans.localPosition = originalPosition;
					trans.localRotation = Quaternion.identity;
				}
				break;
			default:
				trans.localPosition = originalPosition;
				trans.localRotation = Quaternion.identity;
				break;
			}
		}
	}
	#endregion

	public void SetWalking(bool walking, float minIdleTime) {
		if (this.walking != walking) {
			this.walking = walking;
			// Integer Random.Range excludes the upper bound, so 0, 1 or 2 is picked: jump, turn or
			// no action.
			action = (PenguinAction)Random.Range(0, 3);
			
			trans.localPosition = originalPosition;
			
			turnAngle = Random.Range(-360.0f, 360.0f);
			jumpHeight = Random.Range(0.0f, 1.25f);
			
			// The start is chosen so the action ends by minIdleTime: with 2 s and a jump it falls
			// between 0.35 and 1.6 s; the no-action case also uses the turn length.
			nextEventStart = Random.Range(0.35f, minIdleTime - (action == PenguinAction.JUMP ? JUMP_LENGTH : TURN_LENGTH));
		}
	}
}
