/*
 * Makes periodic steering decisions for an NPC racer. Every 0.2 s of frame time, Update passes the
 * current NpcState through three checks in order: obstacle evasion, a jump before a floorless next
 * chunk, and a pull back from the chunk's lateral edge. Each check may swap the state, and each
 * writes steering targets and the Jump flag onto the shared NpcBlackboard that the state objects
 * read. Later checks override earlier ones, but a Jump that is already set stays set.
 */
using UnityEngine;

public class NpcIA
{
    private const int UPDATE_RATE = 5;
    private const float UPDATE_RATE_TIME = 0.2f;
    private float updateTime = 0f;

    public NpcIA()
    {
    }

    public NpcState Update(NpcBlackboard blackboard, NpcState currentState)
    {
        updateTime -= Time.deltaTime;
        if(updateTime <= 0)
        {
            currentState = CheckEvasion(blackboard, currentState);
            currentState = CheckJumpNoFloor(blackboard, currentState);
            currentState = CheckCloseToChunkBorder(blackboard, currentState);
            // Reset rather than added to, so overshoot is dropped: if a long frame leaves -0.05,
            // the next run is still a full 0.2 s away.
            updateTime = UPDATE_RATE_TIME;
        }
        return currentState;
    }

    private NpcState CheckEvasion(NpcBlackboard blackboard, NpcState currentState)
    {
        // Counts down before the doubleJump early return, so the cooldown keeps expiring during a
        // double jump.
        blackboard.dontJumpToAvoidObstacleCooldownTime -= Time.deltaTime;

        if(currentState == NpcStates.doubleJump)
        {
            return currentState;
        }
        TrackChunkHitInfo chunkHitInfo = blackboard.lastHitInfo;
        //Check if there is a collider
        const float SPHERE_RADIUS_1 = 3f;
        const float SPHERE_RADIUS_2 = 1f;
        const float DETECT_OBSTACLES_DISTANCE_FACTOR = 8f;
        const float SPWAN_ELEVATION = -0.5f;
        const float OFFSET_DISTANCE = 4;
        const float THRESHOLD_RAY_DISTANCE = 5f;
        const int OBSTACLE_LAYER_MASK = ~18432;
        const int NPC_COLLISION_OBSTACLE_LAYER = 15;

        Vector3 castPosition = blackboard.position + chunkHitInfo.waypoint.normal * SPWAN_ELEVATION;
        Ray ray = new Ray(castPosition, blackboard.forward);
        RaycastHit hit;
        if (Physics.SphereCast(ray, SPHERE_RADIUS_1, out hit, blackboard.detectCollisionDistance, OBSTACLE_LAYER_MASK))
        {
            float distance = hit.distance;

            if(hit.collider.gameObject.layer == NPC_COLLISION_OBSTACLE_LAYER)
            {
                blackboard.Jump = true;
            }

            // The up probe is raised 4 units along the normal, the left and right probes are
            // shifted 8 units along the tangent, and all three cast forward with the smaller
            // radius.
            Ray rayUp = new Ray(castPosition + chunkHitInfo.waypoint.normal * OFFSET_DISTANCE, blackboard.forward);
            Ray rayLeft = new Ray(castPosition - chunkHitInfo.waypoint.tangent * DETECT_OBSTACLES_DISTANCE_FACTOR, blackboard.forward);
            Ray rayRight = new Ray(castPosition + chunkHitInfo.waypoint.tangent * DETECT_OBSTACLES_DISTANCE_FACTOR, blackboard.forward);

            bool canGoRight;
            // A direction counts as blocked only when its probe hits within 5 units past the main
            // hit: with the main hit at 10, a right hit at 14 blocks right and one at 16 does not.
            if(Physics.SphereCast(rayRight, SPHERE_RADIUS_2, out hit, blackboard.detectCollisionDistance, OBSTACLE_LAYER_MASK) && hit.distance <= distance + THRESHOLD_RAY_DISTANCE)
            {
                canGoRight = false;
            }
            else
            {
                canGoRight = true;
            }

            bool canGoLeft;
            if (Physics.SphereCast(rayLeft, SPHERE_RADIUS_2, out hit, blackboard.detectCollisionDistance, OBSTACLE_LAYER_MASK) && hit.distance <= distance + THRESHOLD_RAY_DISTANCE)
            {
                canGoLeft = false;
            }
            else
            {
                canGoLeft = true;
            }

            bool noObstacleUp;
            if (Physics.SphereCast(rayUp, SPHERE_RADIUS_2, out hit, blackboard.detectCollisionDistance, OBSTACLE_LAYER_MASK) && hit.distance <= distance + THRESHOLD_RAY_DISTANCE)
            {
                noObstacleUp = false;
            }
            else
            {
                noObstacleUp = true;
            }

            // Jump when the way over is clear and either both sides are blocked or, with the
            // cooldown expired, on a 50% roll.
            if (noObstacleUp &&
                ((!canGoLeft && !canGoRight) ||
                (blackboard.dontJumpToAvoidObstacleCooldownTime <= 0 && Random.value < 0.5)))
            {
                blackboard.Jump = true;
                // Three in four of these jumps escalate to doubleJump; otherwise only the Jump
                // flag is set and the state is kept.
                if (Random.value < 0.75f)
                    currentState = NpcStates.doubleJump;
            }
            else
            {
                // Right is tried first, so with both sides open the dodge goes right; a cooldown
                // of 2 holds off the random jump until it counts back down.
                if (canGoRight)
                {
                    blackboard.dontJumpToAvoidObstacleCooldownTime = 2f;
                    blackboard.alignTangentDistance = 0.9f;
                    blackboard.moveDirection = 1f;
                    currentState = NpcStates.moveToTheSide;
                }
                else if (canGoLeft)
                {
                    blackboard.dontJumpToAvoidObstacleCooldownTime = 2f;
                    blackboard.alignTangentDistance = -0.9f;
                    blackboard.moveDirection = -1f;
                    currentState = NpcStates.moveToTheSide;
                }
                else
                {
                    // All probes are blocked: steer right and jump anyway, without starting the
                    // cooldown.
                    blackboard.alignTangentDistance = 0.9f;
                    blackboard.moveDirection = 1f;
                    blackboard.Jump = true;
                    currentState = NpcStates.moveToTheSide;
                }
            }
            blackboard.avoidingObstacle = true;
        }
        else
        {
            // The path is clear, so target the center again; only the first clear check after an
            // avoidance forces idle.
            blackboard.alignTangentDistance = 0;
            if(blackboard.avoidingObstacle)
            {
                blackboard.avoidingObstacle = false;
                currentState = NpcStates.idle;
            }
        }

        return currentState;
    }

    /// <summary>
    /// Fires within detectJumpDistance of the chunk's last waypoint in absolute track distance: at
    /// 480 with 30 to look ahead and a last waypoint at 500, 510 &gt; 500 triggers.
    /// </summary>
    private NpcState CheckJumpNoFloor(NpcBlackboard blackboard, NpcState currentState)
    {
        if(blackboard.lastHitInfo.waypoint.trackDistanceAbsolute + blackboard.detectJumpDistance > blackboard.lastHitInfo.chunk.LastWaypoint().trackDistanceAbsolute)
        {
            TrackChunkBehavior nextChunk = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetNextChunkBehavior(blackboard.lastHitInfo.chunk);
            if(nextChunk != null && (!nextChunk.chunk.trackMeshGenerator.hasFloor))
            {
                blackboard.Jump = true;
                return NpcStates.doubleJump;
            }
        }

        return currentState;
    }

    /// <summary>
    /// Past ±maxChunkCenterDistance the target resets to center and moveDirection points inward,
    /// using the same signs as NpcStateIdle: with a limit of 0.8, an offset of 0.85 gives -1.
    /// </summary>
    private NpcState CheckCloseToChunkBorder(NpcBlackboard blackboard, NpcState currentState)
    {
        if(blackboard.normalizedTangentDistance > blackboard.maxChunkCenterDistance)
        {
            blackboard.alignTangentDistance = 0;
            blackboard.moveDirection = -1;
            currentState = NpcStates.moveToTheSide;
        }
        else if(blackboard.normalizedTangentDistance < -blackboard.maxChunkCenterDistance)
        {
            blackboard.alignTangentDistance = 0;
            blackboard.moveDirection = 1;
            currentState = NpcStates.moveToTheSide;
        }
        return currentState;
    }
}
