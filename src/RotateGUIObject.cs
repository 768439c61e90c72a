using UnityEngine;

public class RotateGUIObject : MonoBehaviour {
	public float RotSpeed = 500;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The spin uses the GUI3D manager's delta time rather than Time.deltaTime. At the default
		// 500, that is 500 degrees per second about the local Z axis.
		transform.localRotation *= Quaternion.AngleAxis(RotSpeed * MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime, Vector3.forward);
	}
}
