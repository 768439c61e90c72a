/*
 * Runs a meteor-shower weather. It tints the scene, moves and fades a vortex that trails the
 * camera, and spawns pooled meteors onto open track chunks ahead of the avatar. OnStartWeather
 * picks per-level parameters and seeds the spawn timer, OnUpdateWeather moves the vortex and
 * counts the timer down, and AddMeteor places each meteor.
 */
using UnityEngine;

public class WeatherMeteorShower : Weather {

	public GameObject meteorStormVortex;
	public GameObject vortexMesh;
	public MeteorShowerParametersPerLevel[] parametersPerLevel;


	public Color skyColor = Color.red;
	public Color vortexColor = Color.red;
	public Color weatherColor = Color.red;
	public float weatherColorTransitionTime = 1f;
	public Color ultraWeatherColor = Color.red;
	public float meteorTargetDistance = 200f;
	
	/// <summary>
	/// Seconds left until the next spawn attempt, counted down in OnUpdateWeather.
	/// </summary>
	float nextMeteorTime;

	MeteorShowerParametersPerLevel parameters;

	/// <summary>
	/// SmoothDamp velocity state, kept between frames so the vortex's motion stays continuous.
	/// </summary>
	Vector3 vortexVel;
	Material vortexMaterial;

	public void Awake(){
		meteorStormVortex.SetActive(false);
		// Unparenting puts the vortex in world space, so it moves only where the update code
		// places it.
		meteorStormVortex.transform.parent = null;
		if(QualityManager.HasHighQualityShading()){
			// High-quality shading darkens the sky to 20% and switches to the ultra weather tint.
			skyColor = skyColor * 0.2f;
			weatherColor = ultraWeatherColor;
		}
		// Renderer.material returns a per-renderer instance, so tint changes affect only this
		// vortex.
		vortexMaterial = vortexMesh.renderer.material;
	}

	public override bool CanBeStarted() {
		// && binds tighter than ||, so Icy Caves blocks the weather only in Normal or Mob mode,
		// while a portal or the tutorial blocks it in any mode.
		if((GameModeManager.GetMode() == GameMode.Normal || GameModeManager.GetMode() == GameMode.Mob) && DefaultTrackGenerator.Instance.ActiveLocation == LocationType.IcyCaves || MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal || MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive) return false;
		
		return true;
	}

	protected override void OnStartWeather(){

		// Levels past the end use the last entry, so with 3 entries level 5 uses index 2; the
		// array needs at least one entry.
		if(level < parametersPerLevel.Length)parameters = parametersPerLevel[level];
		else parameters = parametersPerLevel[parametersPerLevel.Length - 1];

		nextMeteorTime = Random.Range(parameters.minTimeBetweenMeteors, parameters.maxTimeBetweenMeteors);

		MonoBehaviorSingleton<LightingManager>.Instance.TintSceneTowards(weatherColor, skyColor, weatherColor, weatherColorTransitionTime);

		if(QualityManager.HasWeatherParticles())MonoBehaviorSingleton<CameraWeatherEffects>.Instance.snowfall.ashes.enableEmission = true;

		if(QualityManager.IsAtLeastQuality(Quality.STANDARD)){
			Vector3 camFwd = Camera.main.transform.forward;
			// Flattening without normalizing shortens the offset when the camera tilts: a forward
			// of (0, 0.6, 0.8) puts the vortex 480 units ahead, not 600.
			camFwd.y = 0;
			meteorStormVortex.SetActive(true);
			meteorStormVortex.transform.position = Camera.main.transform.position + camFwd * 600 + Vector3.up * 250f;
			// The yaw is -30 times (totalDuration - duration), the same term used to compute t.
			meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
			// Alpha starts at 0 so the vortex fades in from nothing.
			vortexColor.a = 0f;
			vortexMaterial.SetColor("_TintColor", vortexColor);
		}
		
	}

	protected override void OnStopWeather(){
		meteorStormVortex.SetActive(false);
		if(QualityManager.HasWeatherParticles())MonoBehaviorSingleton<CameraWeatherEffects>.Instance.snowfall.ashes.enableEmission = false;
	}

	protected override void OnUpdateWeather () {
		float t = Mathf.Clamp01((totalDuration - duration) / totalDuration);

		if(QualityManager.IsAtLeastQuality(Quality.STANDARD)){
			Vector3 camFwd = Camera.main.transform.forward;
			camFwd.y = 0;
			Vector3 targetPos = Camera.main.transform.position + camFwd * 600 + Vector3.up * 250f;
			// A smooth time of 2 makes the vortex lag behind camera moves instead of snapping.
			meteorStormVortex.transform.position = Vector3.SmoothDamp(meteorStormVortex.transform.position, targetPos, ref vortexVel, 2f);
			meteorStormVortex.transform.rotation = Quaternion.Euler(0, -(totalDuration - duration) * 30, 0);
			// Triangle fade: t = 0 gives alpha 0, t = 0.25 gives 0.5, t = 0.5 gives 1, and t = 1
			// gives 0 again.
			vortexColor.a = (0.5f - Mathf.Abs(t - 0.5f)) * 2f;
			vortexMaterial.SetColor("_TintColor", vortexColor);
		}
		
		// Spawning skips the colour transition at both ends: with totalDuration 20 and transition
		// 1, meteors come only while duration is between 1 and 19.
		if(!cosmetic && (totalDuration - duration) > weatherColorTransitionTime && duration > weatherColorTransitionTime){
			nextMeteorTime -= Time.deltaTime;
			// While the avatar is dead or hitting a wall the timer stays negative, so a meteor is
			// attempted on the first frame the avatar is eligible again.
			if(nextMeteorTime < 0 && CharHelper.GetAvatarAlive() && CharHelper.GetAvatarState() != ActionCode.HIT_WALL){
				// The timer is reseeded before AddMeteor, so an attempt that places nothing still
				// uses up the interval.
				nextMeteorTime = Random.Range(parameters.minTimeBetweenMeteors, parameters.maxTimeBetweenMeteors);
				AddMeteor();
			}
		}
	}

	void AddMeteor(){

		PlayerAvatar avatar = CharHelper.GetAvatar();
		// With no chunk under the avatar no meteor is placed.
		TrackChunkHitInfo hitInfo = avatar.physics.lastChunkBelowHitInfo;

		if(hitInfo.chunk != null){
			TrackChunkHitInfo chunkInfo = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkAheadInfo(hitInfo.chunk, hitInfo.waypoint.trackDistanceAbsolute, Random.Range(parameters.meteorAheadDistanceMin, parameters.meteorAheadDistanceMax));

			// The target chunk must have no ceiling and must have a floor, so the meteor has open
			// sky to fall through and ground to strike.
			if(chunkInfo.chunk != null && !chunkInfo.chunk.sidewallMeshGenerator.hasCeiling && chunkInfo.chunk.trackMeshGenerator.hasFloor && !MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal && !MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive){

				Vector3 planeOrig;
				// With probability accuracy the lateral offset stays within 0.7 halfWidth of the
				// centre; otherwise it falls 1.2 to 2 halfWidth out on a random side. With
				// halfWidth 5 that is within 3.5, or 6 to 10 off.
				if(Random.value < parameters.accuracy) planeOrig = chunkInfo.waypoint.GetTrackPosition(Random.Range(-Random.value * 0.7f * chunkInfo.waypoint.halfWidth, Random.value * 0.7f * chunkInfo.waypoint.halfWidth));
				else planeOrig = chunkInfo.waypoint.GetTrackPosition(MathUtils.RandomSign() * Random.Range(chunkInfo.waypoint.halfWidth * 1.2f , chunkInfo.waypoint.halfWidth * 2f));

				float sign = MathUtils.RandomSign();
				// The origin sits above the landing point, tilted forward or back along the track,
				// and the rotation below aims it straight at the landing point.
				Vector3 meteorOrig = planeOrig + Vector3.Lerp(chunkInfo.waypoint.tangent * sign, chunkInfo.waypoint.normal, 0.5f) * meteorTargetDistance;

				Quaternion meteorRotation = Quaternion.LookRotation((planeOrig - meteorOrig).normalized);

				GameObject meteor = MonoBehaviorSingleton<MeteorPool>.Instance.GetMeteor(GetMeteorType());

				//Something was wrong with the meteor pool
				if(meteor == null) return;

				float meteorScale = Random.Range(parameters.minMeteorScale, parameters.maxMeteorScale);

				meteor.transform.position = meteorOrig;
				meteor.transform.rotation = meteorRotation;
				meteor.transform.localScale = new Vector3(meteorScale, meteorScale, meteorScale);

				Meteor meteorBehaviour = meteor.GetComponent<Meteor>();

				// The meteor keeps its target chunk and item flags from the current level
				// parameters.
				meteorBehaviour.targetChunk = chunkInfo.chunk;

				meteorBehaviour.createMeteorItem = parameters.createMeteorItem;
				meteorBehaviour.meteorItemExplodesWhenPlayerNear = parameters.meteorItemExplodesWhenPlayerNear;

				MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_WEATHER_METEOR_SPAWN);
			}
		}	
	}

	private int GetMeteorType(){
		// Type 2 takes precedence when both flags are set; with neither flag set the type is 0.
		if(parameters.meteorItemExplodesWhenPlayerNear)return 2;
		if(parameters.createMeteorItem)return 1;
		return 0;
	}

	
}
