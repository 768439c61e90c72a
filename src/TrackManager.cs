/*
 * Streams track chunks around the player and handles switching between track generators and portal
 * paths. Paths are kept in a list: path 0 is the main track, a second path exists only while
 * inside a portal, and CurrentPath is always the last one. Portal entry and exit, and generator
 * switches, are requested by public calls that only set flags; Update applies them first, then
 * removes chunks behind the player, adds chunks ahead, creates queued items and tints cave
 * lighting. Reset must run before Update or SetupPlayerPosition, because those read CurrentPath,
 * which is null while the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackManager : MonoBehaviorSingleton<TrackManager>
{
    public const float CHUNK_BEHIND_FIRST_CHUNK_LEN = 100f;

    public TrackGenerator MainTrackGenerator;
    public TrackGenerator PortalTrackGenerator;
    public TrackGenerator TutorialTrackGenerator;
    public TrackGenerator IntroductionTrackGenerator;
    public TrackGenerator VersusTrackGenerator;

    public float HighQualityVisibleDistance = 500f;
    public float LowQualityVisibleDistance = 300f;
    public float MaxVisibleTrackDistance = 700f; /* just used in track chunk creation */
    public int MaxChunks = 12; /* just used in track chunk creation */
    public float MinDistanceBehind = 50f; /* used for finding last chunk for deletion */
    public int MinChunksBehind = 1; /* used for finding last chunk for deletion */
    public int ItemsToCreatePerFrame = 2;
    public int ChunksToCreatePerFrame = 1;

    private bool enterPortal;
    private bool exitPortal;
    private TrackChunk exitPortalTrackChunk;
    private Vector3 exitPortalPosition;

    private bool switchToOtherTrackGenerator;
    private TrackGenerator switchToOtherTrackGeneratorGenerator;

    private PlayerAvatar player;

    /// <summary>
    /// Chosen in Initialize from the quality level. It limits how far, in world distance, the last
    /// chunk may be from the player before more chunks are added.
    /// </summary>
    private float maxVisibleDistance = 500f;
    /// <summary>
    /// Index 0 is the main path and index 1, if present, is the portal path. InsidePortal,
    /// TutorialActive and the portal checks all depend on this count.
    /// </summary>
    private List<TrackPath> paths = new List<TrackPath>();

    private bool createIntroductionSegment = true;

    /// <summary>
    /// While true, a single frame creates up to 10 chunks and 999 items instead of the per-frame
    /// limits. Update clears it at its end, so the burst lasts for exactly one Update after it is
    /// set.
    /// </summary>
    private bool disableDelayedCreationForOneFrame = true;

    /// <summary>
    /// Seconds spent on cave chunks. It is reset to zero on leaving a cave or when no chunk is
    /// below the player.
    /// </summary>
    private float inCaveLightingTime;
    private const float IN_CAVE_LIGHTING_INTRO_TIME = 1f;
    private const float IN_CAVE_LIGHTING_SAMPLING_DISTANCE_BEFORE = -10f;
    private const float IN_CAVE_LIGHTING_SAMPLING_DISTANCE_AFTER = 50f;
    private const int IN_CAVE_LIGHTING_SAMPLING_COUNT = 4;
    private const float IN_CAVE_LIGHTING_ITEM_BASE_COLOR = 0.5f;

    public TrackPath CurrentPath {
        get {
            if (paths.Count > 0) {
                return paths[paths.Count-1];
            }

            return null;
        }
    }

    public bool EnterPortalCompleted {
        get {
            return !enterPortal;
        }
    }

    public bool ExitPortalCompleted {
        get {
            return !exitPortal;
        }
    }

    public bool InsidePortal {
        get {
            return paths.Count > 1;
        }
    }

    public bool TutorialActive {
        get {
            return this.paths.Count == 1 && this.paths[0].Generator == this.TutorialTrackGenerator;
        }
    }

    public float MaxVisibileDistance {
        get {
            return maxVisibleDistance;
        }
    }

    protected override void Initialize()
    {
        // Per-frame counts below 1 are raised to 1, because a limit of zero would stop chunks or
        // items from ever being created.
        createIntroductionSegment = MonoBehaviorSingleton<IntroductionManager>.Instance.IsIntroductionActive();
        maxVisibleDistance = QualityManager.GetQuality() != Quality.LOW ? HighQualityVisibleDistance : LowQualityVisibleDistance;
        if (ItemsToCreatePerFrame < 1) {
            ItemsToCreatePerFrame = 1;
        }

        if (ChunksToCreatePerFrame < 1) {
            ChunksToCreatePerFrame = 1;
        }

        player = CharHelper.GetAvatar();
    }

    public void Reset()
    {
        // Walks backwards so that RemoveAt does not shift the indexes still to be visited. Each
        // path's chunks are removed and its generator is reset before the path is dropped.
        for (int i = paths.Count - 1; i >= 0; i--)
        {
            paths[i].RemoveAllChunks();
            paths[i].Generator.Reset(0);
            paths.RemoveAt(i);
        }

        disableDelayedCreationForOneFrame = true;
        enterPortal = false;
        exitPortal = false;
        switchToOtherTrackGenerator = false;
        switchToOtherTrackGeneratorGenerator = null;
        exitPortalTrackChunk = null;
        // GetNextTrackGenerator consumes the introduction and tutorial flags, so after a Reset
        // that used the introduction, the next Reset moves on to the tutorial or to the mode's
        // generator.
        paths.Add(new TrackPath(GetNextTrackGenerator(), Vector3.zero, Quaternion.identity));
        paths[0].Generator.RandomizeSeed();
        paths[0].Generator.Init();
    }

    public void SetupPlayerPosition()
    {
        SetupPlayerPosition(null, Vector3.zero, true);
    }

    public void GetStartPosition(TrackChunk chunk, out Vector3 position, out Quaternion rotation)
    {
        if (chunk == null) {
            chunk = CurrentPath.GetLastChunkBehavior().chunk;
        }

        // The ray starts 5 units above the chunk's start point and reaches 10 units down, masked
        // to certain layers. On a hit the point snaps to the ground, then it is lifted by 1 unit.
        // The rotation is taken from the chunk waypoint at that final point.
        position = chunk.TransformLocalPositionToGlobal(chunk.startPosition.position);
        RaycastHit raycastHit;
        if (Physics.Raycast(position + Vector3.up * 5f, Vector3.down, out raycastHit, 10f, 10240))
        {
            position = raycastHit.point;
        }

        position += Vector3.up * 1f;
        TrackChunkHitInfo trackChunkHitInfo = chunk.CalculateHitInfo(position);
        rotation = trackChunkHitInfo.waypoint.rotation;
    }

    public void GetStartPosition(TrackChunk chunk, out TrackChunkHitInfo chunkHitInfo)
    {
        if (chunk == null) {
            chunk = CurrentPath.GetLastChunkBehavior().chunk;
        }

        // Same ground snapping and 1-unit lift as the other overload, but it returns the whole hit
        // info instead of only position and rotation.
        Vector3 groundPosition = chunk.TransformLocalPositionToGlobal(chunk.startPosition.position);
        RaycastHit raycastHit;
        if (Physics.Raycast(groundPosition + Vector3.up * 5f, Vector3.down, out raycastHit, 10f, 10240))
        {
            groundPosition = raycastHit.point;
        }

        groundPosition += Vector3.up * 1f;
        chunkHitInfo = chunk.CalculateHitInfo(groundPosition);
    }

    public void SetupPlayerPosition(TrackChunk toChunk, Vector3 globalPosition, bool resetCamera)
    {
        // The player is deactivated while it is moved and reactivated once placed.
        player.gameObject.SetActive(false);
        // An empty path first gets a straight chunk of CHUNK_BEHIND_FIRST_CHUNK_LEN and then one
        // generated chunk. The default target chunk is the last one, so the player starts on the
        // generated chunk with the straight piece behind.
        if (CurrentPath.ChunksAliveCount == 0) {
            CurrentPath.AddStraightChunk(CHUNK_BEHIND_FIRST_CHUNK_LEN);
            CurrentPath.AddChunk();
        }

        if (toChunk == null) {
            toChunk = CurrentPath.GetLastChunkBehavior().chunk;
        }

        // Vector3.zero means "use the chunk's start point", so a real target at the world origin
        // would also be replaced by the start point.
        if (globalPosition == Vector3.zero) {
            globalPosition = toChunk.TransformLocalPositionToGlobal(toChunk.startPosition.position);
        }

        ResetPlayerPositionToChunk(toChunk, globalPosition, resetCamera);
        player.gameObject.SetActive(true);
        // Tops the path up so that at least two chunks are alive after placement.
        if (CurrentPath.ChunksAliveCount < 1) {
            CurrentPath.AddChunk();
        }

        if (CurrentPath.ChunksAliveCount < 2) {
            CurrentPath.AddChunk();
        }
    }

    private void ResetPlayerPositionToChunk(TrackChunk chunk, Vector3 position, bool resetCamera)
    {
        // The player faces along the waypoint nearest the given point and is set 1 unit above it.
        // PositionWasResetted is called after the transform changes.
        TrackChunkHitInfo trackChunkHitInfo = chunk.CalculateHitInfo(position);
        Quaternion rotation = trackChunkHitInfo.waypoint.rotation;
        player.transform.position = position + new Vector3(0f, 1f, 0f);
        player.transform.rotation = rotation;
        player.PositionWasResetted();
        if (resetCamera) {
            MonoBehaviorSingleton<CameraFollowPlayer>.Instance.Reset();
        }
    }

    public void Update()
    {
        if (!GameLogic.Started) {
            return;
        }

        // Deferred requests run before chunk streaming, so the chunk removal and addition below
        // already work on the new CurrentPath in the same frame.
        if (enterPortal) {
            ReallyEnterPortal();
        }

        if (exitPortal) {
            ReallyExitPortal();
        }

        if (switchToOtherTrackGenerator) {
            ReallySwitchToOtherTrackGenerator();
        }

        // In Mob mode, streaming stops once the current mob is finished. Item creation and cave
        // lighting still run.
        if (GameModeManager.GetMode() != GameMode.Mob || !MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobFinished) {
            RemoveChunksBehindPlayer();
            AddChunksAheadPlayer();
        }

        CreateItemsInQueue();
        UpdateCaveLighting();
        disableDelayedCreationForOneFrame = false;
    }

    private void RemoveChunksBehindPlayer()
    {
        if (player.physics.lastChunkBelowHitInfo.chunk != null) {
            // Finds the chunk that lies MinDistanceBehind track units behind the player. Chunks
            // are removed with ids below the smaller of that chunk's id and the player's chunk id
            // minus MinChunksBehind. Example: the player is on chunk 7, MinChunksBehind is 1 and
            // 50 units back is chunk 5, so ids below 5 are removed and chunks 5, 6 and 7 stay. If
            // no chunk is found behind, ids below 6 are removed.
            TrackChunkHitInfo chunkBehindInfo = CurrentPath.GetChunkBehindInfo(player.physics.lastChunkBelowHitInfo.chunk, player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceAbsolute, MinDistanceBehind);
            if (chunkBehindInfo.chunk != null) {
                CurrentPath.RemoveChunksWithIdBelow(Mathf.Min(chunkBehindInfo.chunk.id, player.physics.lastChunkBelowHitInfo.chunk.id - MinChunksBehind));
            } else {
                CurrentPath.RemoveChunksWithIdBelow(player.physics.lastChunkBelowHitInfo.chunk.id - MinChunksBehind);
            }
        }
    }

    private void AddChunksAheadPlayer()
    {
        int currentChunks = ChunksToCreatePerFrame;
        // Right after a reset, a portal change or a generator switch, or while warping, up to 10
        // chunks are attempted in one frame so the track keeps up.
        if (disableDelayedCreationForOneFrame || player.avatarStateMachine.GetCurrentState() == ActionCode.WARP) {
            currentChunks = 10;
        }

        for (int i = 0; i < currentChunks; i++) {
            // A chunk is added only while all three limits hold: world distance, alive-chunk
            // count, and track distance from the player to the last chunk.
            if (CurrentPath.GetLastChunkDistanceToPlayer(player) < this.maxVisibleDistance && CurrentPath.ChunksAliveCount < this.MaxChunks && CurrentPath.GetLastChunkTrackDistanceToPlayer(player) < this.MaxVisibleTrackDistance) {
                CurrentPath.AddChunk();
            }
        }
    }

    private void CreateItemsInQueue()
    {
        int currentItems = ItemsToCreatePerFrame;
        // The same burst condition as chunk creation, with 999 standing for "the whole queue" in
        // one frame.
        if (disableDelayedCreationForOneFrame || player.avatarStateMachine.GetCurrentState() == ActionCode.WARP) {
            currentItems = 999;
        }

        CurrentPath.CreateItemsInQueue(currentItems);
    }

    private void UpdateCaveLighting()
    {
        if (player.physics.lastChunkBelowHitInfo.chunk != null) {
            TrackChunk chunk = player.physics.lastChunkBelowHitInfo.chunk;
            TrackWaypoint waypoint = player.physics.lastChunkBelowHitInfo.waypoint;
            // The tint is applied only when the chunk below the player uses a cave sidewall or a
            // big-cave extra sidewall. Otherwise the scene returns to default colours once, on the
            // first frame after leaving the cave.
            if (chunk.sidewallMeshGenerator.type == SidewallMeshGeneratorType.Cave || (chunk.extraSidewallMeshGenerator != null && player.physics.lastChunkBelowHitInfo.chunk.extraSidewallMeshGenerator.type == ExtraSidewallMeshGeneratorType.BigCave)) {
                inCaveLightingTime += Time.deltaTime;
                int red = 0;
                int green = 0;
                int blue = 0;
                // The loop runs for i from 0 to 4, giving five samples at track offsets -10, 5,
                // 20, 35 and 50. The negative offset is looked up behind the player and the rest
                // ahead. Each sample adds both its track colour and its sidewall colour, so the
                // sum holds ten colours, and dividing by 10 gives their average.
                for (int i = 0; i <= IN_CAVE_LIGHTING_SAMPLING_COUNT; i++) {
                    float distance = Mathf.Lerp(IN_CAVE_LIGHTING_SAMPLING_DISTANCE_BEFORE, IN_CAVE_LIGHTING_SAMPLING_DISTANCE_AFTER, (float)i / IN_CAVE_LIGHTING_SAMPLING_COUNT);
                    TrackChunkHitInfo trackChunkHitInfo = distance >= 0f ? CurrentPath.GetChunkAheadInfo(chunk, waypoint.trackDistanceAbsolute, distance) : CurrentPath.GetChunkBehindInfo(chunk, waypoint.trackDistanceAbsolute, -distance);
                    red += trackChunkHitInfo.waypoint.trackColor.r;
                    green += trackChunkHitInfo.waypoint.trackColor.g;
                    blue += trackChunkHitInfo.waypoint.trackColor.b;
                    red += trackChunkHitInfo.waypoint.sidewallColor.r;
                    green += trackChunkHitInfo.waypoint.sidewallColor.g;
                    blue += trackChunkHitInfo.waypoint.sidewallColor.b;
                }

                red /= 10;
                green /= 10;
                blue /= 10;
                Color tint = new Color32((byte)red, (byte)green, (byte)blue, byte.MaxValue);
                // The averaged channels, now between 0 and 1, are raised by 0.5 and clamped.
                // Example: an average red of 102 becomes 0.4 and then 0.9, and anything from 128
                // up ends at 1.
                tint = new Color(Mathf.Clamp01(0.5f + tint.r), Mathf.Clamp01(0.5f + tint.g), Mathf.Clamp01(0.5f + tint.b));
                // The tint's transition time shrinks from 1 s to almost nothing over the first
                // second in the cave, so the tint catches up with the cave's colours.
                float speed = Mathf.Clamp(1f - inCaveLightingTime, 0.001f, 1f);
                MonoBehaviorSingleton<LightingManager>.Instance.TintSceneTowards(tint * MonoBehaviorSingleton<LightingManager>.Instance.DefaultCavesColor, tint * MonoBehaviorSingleton<LightingManager>.Instance.DefaultCavesSkyboxColor, MonoBehaviorSingleton<LightingManager>.Instance.DefaultTerrainColor, speed);
            } else if (inCaveLightingTime > 0f) {
                inCaveLightingTime = 0f;
                MonoBehaviorSingleton<LightingManager>.Instance.TintSceneTowardsDefaultColors(1f);
            }
        } else {
            inCaveLightingTime = 0f;
        }
    }

    public TrackGenerator GetNextTrackGenerator()
    {
        // Priority is the introduction (once), then the tutorial (once, clearing its flag), then
        // the generator for the game mode. A mode not listed returns null.
        if (createIntroductionSegment) {
            createIntroductionSegment = false;
            IntroductionTrackGenerator.RandomizeSeed();
            return IntroductionTrackGenerator;
        }

        bool startTutorial = LevelStartPreferences.StartTutorial;
        if (startTutorial) {
            LevelStartPreferences.ResetStartTutorialFlag();
            TutorialTrackGenerator.RandomizeSeed();
            return TutorialTrackGenerator;
        }

        switch (GameModeManager.GetMode()) {
            case GameMode.Mob:
            case GameMode.Normal:
                MainTrackGenerator.RandomizeSeed();
                return MainTrackGenerator;
            case GameMode.VersusSinglePlayer:
            case GameMode.VersusMultiplayerSendMatch:
            case GameMode.VersusMultiplayerReplyMatch:
                VersusTrackGenerator.RandomizeSeed();
                return VersusTrackGenerator;
        }

        return null;
    }

    public void SwitchToTrackGenerator(TrackGenerator generator)
    {
        // Only records the request. It is applied on the next Update, and only when a single path
        // exists.
        switchToOtherTrackGenerator = true;
        switchToOtherTrackGeneratorGenerator = generator;
    }

    public void EnterPortal()
    {
        // A request is accepted only with exactly one path, and exit only with exactly two, so
        // portals cannot nest.
        if (paths.Count == 1) {
            enterPortal = true;
        }
    }

    public void ExitPortal()
    {
        if (paths.Count == 2) {
            exitPortal = true;
        }
    }

    private void ReallyEnterPortal()
    {
        enterPortal = false;
        if (paths.Count == 1) {
            // The return point is the ItemPortalExit nearest the player, if it is attached to a
            // chunk. Otherwise it is the start of the chunk currently below the player.
            ItemPortalExit itemPortalExit = FindExitPortal(player.trans.position);
            if (itemPortalExit != null && itemPortalExit.attachedChunk != null && itemPortalExit.attachedChunk.chunk != null) {
                exitPortalTrackChunk = itemPortalExit.attachedChunk.chunk;
                exitPortalPosition = itemPortalExit.transform.position;
            } else {
                exitPortalTrackChunk = player.physics.lastChunkBelowHitInfo.chunk;
                exitPortalPosition = exitPortalTrackChunk.TransformLocalPositionToGlobal(exitPortalTrackChunk.startPosition.position);
            }

            MonoBehaviorSingleton<NpcManager>.Instance.Reset();
            // The portal path's origin is the negated position of the main path's last chunk,
            // turned 180° about the vertical axis. SetupPlayerPosition then builds the new path's
            // first chunks, because the new path has none yet.
            paths.Add(new TrackPath(PortalTrackGenerator, -paths[0].GetLastChunkBehavior().transform.position, Quaternion.AngleAxis(180f, Vector3.up) * paths[0].GetLastChunkBehavior().transform.rotation));
            paths[1].Generator.RandomizeSeed();
            paths[1].Generator.Init();
            SetupPlayerPosition();
            disableDelayedCreationForOneFrame = true;
            player.adrenaline.ResetCooldown();
        }
    }

    private ItemPortalExit FindExitPortal(Vector3 fromPosition)
    {
        ItemPortalExit[] portals = (ItemPortalExit[])FindObjectsOfType(typeof(ItemPortalExit));
        ItemPortalExit result = null;
        for (int i = 0; i < portals.Length; i++) {
            // A linear search keeping the smallest distance to fromPosition. It returns null when
            // no portal exit exists.
            if (result == null || (result.transform.position - fromPosition).magnitude > (portals[i].transform.position - fromPosition).magnitude) {
                result = portals[i];
            }
        }

        return result;
    }

    private void ReallyExitPortal()
    {
        exitPortal = false;
        if (paths.Count == 2) {
            // The portal path is discarded and its generator reset. The player is placed back at
            // the position recorded on entry, on the main path.
            paths[1].RemoveAllChunks();
            paths[1].Generator.Reset(0);
            paths.RemoveAt(1);
            SetupPlayerPosition(exitPortalTrackChunk, exitPortalPosition, true);
            exitPortalTrackChunk = null;
        }
    }

    private void ReallySwitchToOtherTrackGenerator()
    {
        switchToOtherTrackGenerator = false;
        // Existing chunks move to a new path for the new generator. The new generator's id counter
        // continues after the last migrated chunk's id, keeping ids increasing for
        // RemoveChunksWithIdBelow. With no chunks, it starts at 0.
        if (paths.Count == 1 && paths[0].Generator != switchToOtherTrackGeneratorGenerator) {
            TrackPath trackPath = new TrackPath(switchToOtherTrackGeneratorGenerator, Vector3.zero, Quaternion.identity);
            paths[0].MigrateChunksTo(trackPath);
            paths[0].Generator.Reset(0);
            paths[0] = trackPath;
            int nextID = 0;
            if (trackPath.GetLastChunk() != null) {
                nextID = trackPath.GetLastChunk().id + 1;
            }

            switchToOtherTrackGeneratorGenerator.Reset(nextID);
            switchToOtherTrackGeneratorGenerator.Init();
            disableDelayedCreationForOneFrame = true;
        }

        // The pending generator is cleared even when the switch was skipped, so a request made
        // inside a portal is dropped.
        switchToOtherTrackGeneratorGenerator = null;
    }

    public bool HasItem(string itemId)
    {
        // Checks every path, so items on the main path still count while the player is inside a
        // portal.
        for (int i = 0; i < paths.Count; i++) {
            if (paths[i].HasItem(itemId)) {
                return true;
            }
        }

        return false;
    }

    public bool HasItemType(ItemType itemType)
    {
        for (int i = 0; i < paths.Count; i++) {
            if (paths[i].HasItemType(itemType)) {
                return true;
            }
        }

        return false;
    }
}
