/*
 * Turns the object to face the follow camera each frame. The camera is looked up only in OnEnable,
 * so it stays unset until the next enable if it is unavailable then.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	private Transform camTransform;

	Transform trans;

	public void Start ()
	{
		trans = transform;
	}

	
	public void OnEnable ()
	{
		if(CameraFollowPlayer.IsAvailable())
			camTransform = CameraFollowPlayer.Instance.transform;
	}

	private void Update()
	{
		if(!camTransform)
			return;

		float dot = Vector3.Dot((trans.position - camTransform.position).normalized, Vector3.up);

		// This is skipped when the camera lies almost straight above or below, where LookAt with
		// the default world-up axis has no stable orientation.
		if(camTransform && Mathf.Abs(dot) < 0.99f)
			transform.LookAt(camTransform);
	}
}
