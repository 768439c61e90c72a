using UnityEngine;

public class RotateUserProfile : MonoBehaviour {
	
	private float rotationsPerMinute = 10f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // 360 degrees per minute is 6 per second per rotation, so 10 rpm turns 60 degrees a
        // second.
        transform.Rotate(0, 6 * rotationsPerMinute * Time.deltaTime, 0);
	}
}
