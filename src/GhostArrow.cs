/*
 * Each frame scales the arrow model by the world length that arrowViewportSize of viewport height
 * covers at the model's distance from the player camera, so its on-screen size stays constant as
 * the distance changes.
 */
using UnityEngine;

public class GhostArrow : MonoBehaviour
{
	public GameObject model;
	public float arrowViewportSize = 0.1f;

	private Transform modelTrans;
	private Camera playerCamera;
	private Transform playerCameraTransform;


	public GhostArrow()
	{
	}

	public void Awake()
	{
		modelTrans = model.transform;
		playerCamera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera;
		playerCameraTransform = playerCamera.transform;
	}

	public void Update()
	{
		float distance = (playerCameraTransform.position - modelTrans.position).magnitude;

		// Two viewport points at that distance, arrowViewportSize apart vertically; their world
		// gap becomes the uniform scale.
		Vector3 pLowish = playerCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, distance));
		Vector3 pHighish = playerCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f + arrowViewportSize, distance));

		modelTrans.localScale = Vector3.one * ((pLowish - pHighish).magnitude);
	}
}
