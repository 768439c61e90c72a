/*
 * Replays a recorded run as a ghost racer and, in single-player versus, scales playback speed by
 * the ghost's distance to the player. InitGhostAvatar sets it up by parenting an arrow at a local
 * offset, building customization from the description, running Initialize and Reset, then loading
 * rubber banding parameters and random oscillation settings. Initialize hands the transform,
 * physics and this avatar to GhostRecordingPlayer. Each fixed update sets the playback multiplier
 * to 1 in the two multiplayer versus modes and by rubber banding in single-player versus; in any
 * other mode it is left as it is.
 */
using UnityEngine;

public class GhostAvatar : Avatar
{
	private const float RUBBER_BANDING_OSCILATION_PERIOD_MIN = 3f;
	private const float RUBBER_BANDING_OSCILATION_PERIOD_MAX = 7f;
	/// <summary>
	/// Oscillation amplitude as a fraction of the target multiplier: 0.25 of 1.2 allows up to +0.3.
	/// </summary>
	private const float RUBBER_BANDING_OSCILATION_SPEED_MULTIPLIER = 0.25f;

	public PlayerAvatarEffects fxContainer;

	[HideInInspector]
	public GhostRecordingPlayer ghostRecordingPlayer;
	[HideInInspector]
	public GhostAvatarDescription ghostDescription;
	[HideInInspector]
	public GameObject ghostArrow;
	[HideInInspector]
	public AvatarRagdoll ragdoll;

	private GhostAvatarRubberBandingParameters speedAhead;
	private GhostAvatarRubberBandingParameters speedBehind;

	/// <summary>
	/// Chosen once per ghost in InitGhostAvatar: the period lies between 3 and 7 race time units
	/// and the offset is a phase in radians.
	/// </summary>
	private float rubberBandingOscilationOffset;
	private float rubberBandingOscilationPeriod;

	public override void Initialize()
	{
		base.Initialize();

		ghostRecordingPlayer = GetComponent<GhostRecordingPlayer>();
		ragdoll = GetComponent<AvatarRagdoll>();

		ghostRecordingPlayer.trans = trans;
		ghostRecordingPlayer.physics = physics;
		ghostRecordingPlayer.avatar = this;

		if (fxContainer)
		{
			fxContainer.Initialize();
		}

		if (ragdoll)
		{
			ragdoll.Initialize(this);
		}
	}

	protected override AvatarStateMachine CreateStateMachine()
	{
		return new GhostStateMachine();
	}

	public void FollowPath(GhostRecordedPosition[] positions, Vector3 startPosition)
	{
		ghostRecordingPlayer.FollowPath(positions, startPosition);
	}

	public void InitGhostAvatar(GhostAvatarDescription ghostDescription, GameObject ghostArrowPrefab)
	{
		this.ghostDescription = ghostDescription;

		ghostArrow = (GameObject)Instantiate(ghostArrowPrefab);
		ghostArrow.transform.parent = trans;
		ghostArrow.transform.localScale = Vector3.one;
		ghostArrow.transform.localRotation = Quaternion.identity;
		ghostArrow.transform.localPosition = new Vector3(0, 1.25f, 0);

		characterCustomization = MonoBehaviorSingleton<CharBuilder>.Instance.GetGhostCharacterCustomization(ghostDescription);

		Initialize();
		Reset(true, true);

		// Rubber banding reads these, so they must be set before fixed updates run in
		// single-player versus.
		this.speedAhead = MonoBehaviorSingleton<GhostManager>.Instance.GetSpeed(ghostDescription.speedAheadPlayer);
		this.speedBehind = MonoBehaviorSingleton<GhostManager>.Instance.GetSpeed(ghostDescription.speedBehindPlayer);

		rubberBandingOscilationPeriod = Random.Range(RUBBER_BANDING_OSCILATION_PERIOD_MIN, RUBBER_BANDING_OSCILATION_PERIOD_MAX);
		rubberBandingOscilationOffset = Random.Range(0, 2 * Mathf.PI);
	}


	protected override void OnFixedUpdate()
	{
		UpdatePlayingSpeed();
	}

	protected override void OnReset(bool newGame)
	{
		MonoBehaviorSingleton<VersusManager>.Instance.OnAvatarReset(this);

		if (ragdoll)
		{
			ragdoll.DisableRagdoll();
		}

		if (ghostArrow)
		{
			ghostArrow.SetActive(true);
		}
	}

	private void UpdatePlayingSpeed()
	{
		switch (GameModeManager.GetMode())
		{
			case GameMode.VersusMultiplayerSendMatch:
			case GameMode.VersusMultiplayerReplyMatch:
				this.ghostRecordingPlayer.playingSpeedMultiplier = 1f;
				break;
			case GameMode.VersusSinglePlayer:
				UpdatePlayingSpeedWithRubberBanding();
				break;
		}
	}

	private void UpdatePlayingSpeedWithRubberBanding()
	{
		PlayerAvatar playerAvatar = CharHelper.GetAvatar();

		float targetPlayingSpeedMultiplier = 1f;
		float changeRate = 1f;

		// With no living player the target stays 1 and the change rate stays 1.
		if (playerAvatar && playerAvatar.Alive)
		{
			// Before startupTime the startup multiplier applies regardless of distance, at change
			// rate 1; with defaults, 1.25 while race time is under 5.
			if (GameLogic.RaceTime < speedAhead.startupTime)
			{
				targetPlayingSpeedMultiplier = speedAhead.startupSpeedMultiplier;
			}
			else
			{
				// Positive diff means the ghost is further along the path than the player, and
				// exactly 0 counts as behind. With defaults, diff 150 is past near 100 but not far
				// 200, giving 0.75; diff -250 gives 1.5.
				float diff = ghostRecordingPlayer.travelledDistanceAbsolute - playerAvatar.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
				if (diff > 0)
				{
					if (diff > speedAhead.farDistance)
					{
						targetPlayingSpeedMultiplier = speedAhead.farAheadSpeedMultiplier;
					}
					else if (diff > speedAhead.nearDistance)
					{
						targetPlayingSpeedMultiplier = speedAhead.nearAheadSpeedMultiplier;
					}
					else
					{
						targetPlayingSpeedMultiplier = speedAhead.closeAheadSpeedMultiplier;
					}

					changeRate = speedAhead.playingSpeedChangeRate;
				}
				else
				{
					// The behind bands use speedBehind's own distances, which can differ from
					// speedAhead's.
					if (diff < -speedBehind.farDistance)
					{
						targetPlayingSpeedMultiplier = speedBehind.farBehindSpeedMultiplier;
					}
					else if (diff < -speedBehind.nearDistance)
					{
						targetPlayingSpeedMultiplier = speedBehind.nearBehindSpeedMultiplier;
					}
					else
					{
						targetPlayingSpeedMultiplier = speedBehind.closeBehindSpeedMultiplier;
					}

					changeRate = speedBehind.playingSpeedChangeRate;
				}
			}
		}
		else
		{
			targetPlayingSpeedMultiplier = 1f;
		}

		// Oscillation is added in every branch, including startup and the no-player case.
		targetPlayingSpeedMultiplier += GetRubberBandingOscilationValue(targetPlayingSpeedMultiplier);

		// The applied multiplier moves at most changeRate per second; from 1 to 0.75 at rate 0.5
		// takes half a second.
		ghostRecordingPlayer.playingSpeedMultiplier = Mathf.MoveTowards(ghostRecordingPlayer.playingSpeedMultiplier, targetPlayingSpeedMultiplier, Time.deltaTime * changeRate);
	}

	private float GetRubberBandingOscilationValue(float targetPlayingSpeedMultiplier)
	{
		// Completes one full sine cycle per period of race time, shifted by the random phase.
		var input = (GameLogic.RaceTime / rubberBandingOscilationPeriod) * 2 * Mathf.PI + rubberBandingOscilationOffset;
		// Example: target 1.2 at a sine peak gives 1.2 * 0.25 = 0.3; the negative half of each
		// cycle adds nothing after the clamp.
		float rubberBandingOscilation = Mathf.Sin(input) * targetPlayingSpeedMultiplier * RUBBER_BANDING_OSCILATION_SPEED_MULTIPLIER;

		// Only allow positive values of oscillation
		rubberBandingOscilation = Mathf.Max(rubberBandingOscilation, 0);
		return rubberBandingOscilation;
	}
}
