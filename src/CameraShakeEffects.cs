/*
 * Makes a decaying random jitter for the follow camera. ShakeCamera arms a shake and restarts the
 * timer, replacing any running shake. Each Update damps a target toward a random point on the unit
 * sphere scaled by shakeAmplitudeCurve at elapsed/length and writes it to
 * CameraFollowPlayer.shakeOffset, which is set to zero when no shake is running.
 */
using UnityEngine;

public class CameraShakeEffects : MonoBehaviour {

	private const int HQ_MAX_SMOOTHNESS_FRAMES = 2;
	private const int LQ_MAX_SMOOTHNESS_FRAMES = 1;

	public AnimationCurve shakeAmplitudeCurve;
	public AnimationCurve distanceAmplitudeCurve;
	
	public int interpolationFrames = LQ_MAX_SMOOTHNESS_FRAMES;
	
	private CameraFollowPlayer cam;

	private float timeCounter;
	private float shakeLength;
	private float shakeIntensity;
	private Vector3 target;
	private Vector3 tVel;
	private bool shaking;

	void Start () {
		this.cam = this.gameObject.GetComponent<CameraFollowPlayer>() as CameraFollowPlayer;
	}
	
	public void HeavyCameraShake(float length)
	{
		// The heavy shake scales with the camera's distance from the world origin over 200 units,
		// through distanceAmplitudeCurve.
		ShakeCameraByDistance(Vector3.zero, 200.0f, 1.0f, length);
	}
	
	public void MediumCameraShake(float length)
	{
		ShakeCamera(0.75f, length);
	}
	
	public void LightCameraShake(float length)
	{
		ShakeCamera(0.5f, length);
	}
	
	public void ShakeCamera(float intensity, float length, bool vibrate = true)
	{
		this.shaking = true;
		this.shakeIntensity = intensity;
		this.shakeLength = length;
		this.timeCounter = 0.0f;
	}
	
	public void ShakeCameraByDistance(Vector3 source, float maxDistance, float intensity, float length)
	{
		var normalizedDistance = Mathf.Clamp01((transform.position - source).magnitude / maxDistance);
		var finalIntensity = intensity * this.distanceAmplitudeCurve.Evaluate(normalizedDistance);
		ShakeCamera(finalIntensity, length, true);
	}
	
	void Update () {
		if (this.shaking)
		{
			this.timeCounter += Time.deltaTime;
			float currentIntensity = this.shakeIntensity * this.shakeAmplitudeCurve.Evaluate(this.timeCounter/this.shakeLength);
			
			// The smooth time is one frame's delta on low quality and two otherwise.
			float vel = QualityManager.GetQuality() == Quality.LOW ? LQ_MAX_SMOOTHNESS_FRAMES * Time.deltaTime : HQ_MAX_SMOOTHNESS_FRAMES * Time.deltaTime;
			
			target = Vector3.SmoothDamp(target, Random.onUnitSphere * currentIntensity, ref tVel, vel);
			// The offset is still written in the frame the shake ends, and the next frame sets it
			// to zero.
			if (this.timeCounter > this.shakeLength)
			{
				this.shaking = false;
			}
			
			cam.shakeOffset = target;
		}
		else
		{
			cam.shakeOffset = Vector3.zero;
		}
	}
}
