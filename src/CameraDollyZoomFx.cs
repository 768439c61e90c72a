/*
 * Dolly zoom effect. The follow distance smooth-damps from a start value to an end value, and the
 * field of view is recomputed each frame so the frustum height at that distance matches its height
 * at the start distance with the default FOV. StopFx damps back toward the start distance for
 * twice the smooth time, then snaps to the defaults captured in Awake. The damped distance is read
 * through DzDistance.
 */
using UnityEngine;

[RequireComponent(typeof(CameraFollowPlayer))]
public class CameraDollyZoomFx : MonoBehaviour
{
	private bool fxActive = false;
	private bool fxStopping = false;
	private float initHeightAtDist;
	private float defaultFOV;
	private float defaultFollowZ;
    private float dzDistance;
	private float dzStart;
	private float dzEnd;
	private float dzSmoothTime;
	private float dzDistanceSmoothVelocity = 0;
	private float time;
    private Camera cam;
    private CameraFollowPlayer camFollowPlayer;


	public bool FxActive
	{
		get
		{
			return fxActive;
		}
	}

	public bool FxStopping
	{
		get
		{
			return fxStopping;
		}
	}

	public float DzDistance
	{
		get
		{
			return dzDistance;
		}
	}

	private static float FrustumHeightAtDistance(float distance, float fov)
	{
		// For example, distance 10 and FOV 60 give 2·10·tan 30° ≈ 11.55.
		return 2.0f * distance * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
	}

	private static float FOVForHeightAndDistance(float height, float distance)
	{
		// This inverts the function above. Height 11.55 at distance 20 gives 2·atan(0.289) ≈
		// 32.2°.
		return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
	}

    public void Awake()
    {
        cam = camera;
       
        camFollowPlayer = GetComponent<CameraFollowPlayer>();

        defaultFOV = cam.fieldOfView;
        // The z component of the follow offset is the distance restored when the effect ends.
        defaultFollowZ = camFollowPlayer.FollowDelta.z;

    }

	public void StartFx(float startDistance, float endDistance, float smoothTime)
	{
		// Calls are ignored while active. During the stopping phase fxActive is false, so calling
		// this restarts the effect.
		if (!fxActive)
		{
			fxActive = true;
			fxStopping = false;
			dzDistanceSmoothVelocity = 0;
			time = 0;
			dzStart = startDistance;
			dzEnd = endDistance;
			dzSmoothTime = smoothTime;
			dzDistance = dzStart;
			
			// The height is fixed here, and every later FOV is solved to keep it constant.
			initHeightAtDist =	FrustumHeightAtDistance(dzStart, defaultFOV);
		}
	}

	public void StopFx()
	{
		if (fxActive && !fxStopping)
		{
			fxActive = false;
			fxStopping = true;
			dzDistanceSmoothVelocity = 0;
			time = 0;
		}
	}

	public void ResetFx()
	{
		fxActive = false;
		fxStopping = false;
		dzDistance = defaultFollowZ;
		cam.fieldOfView = defaultFOV;
	}

	public void Update()
	{
		if (fxActive || fxStopping)
		{
			if (!fxStopping)
			{
				dzDistance =	MathUtils.SmoothDamp(dzDistance, dzEnd, ref dzDistanceSmoothVelocity, dzSmoothTime);
				cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
			}
			else
			{
				// time counts from StopFx. After twice the smooth time, distance and FOV jump to
				// the defaults rather than the damped values.
				if (time < dzSmoothTime*2)
				{
					dzDistance =	MathUtils.SmoothDamp(dzDistance, dzStart, ref dzDistanceSmoothVelocity, dzSmoothTime);
					cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
				}
				else
				{
					fxStopping = false;
					dzDistance = defaultFollowZ;
					cam.fieldOfView = defaultFOV;
				}	
			}
		time += Time.deltaTime;
		}
	}
}
