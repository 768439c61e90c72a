/*
 Todas las transiciones en la matriz de eventos y todas las acciones.
 */
public class PlayerStateMachine : AvatarStateMachine
{
    /// <summary>
    /// Adds nothing to the base constructor; all of this class's setup is in the InitActions and
    /// InitEventMatrix overrides.
    /// </summary>
    public PlayerStateMachine() : base()
    {

    }

    /// <summary>
    /// Registers one action object with AddAction for each player state used in the event matrix
    /// below. Every action is built with the same inherited avatar field, so all of them act on one
    /// avatar. The blank-line groups are the basic movement actions, the snowball ones, the jetpack
    /// equip and unequip, the three death variants, respawn and safety spring, the bird, the
    /// snowmobile, the portals, the stomps, and the vehicle switch and match-end states.
    /// </summary>
    protected override void InitActions()
    {
        AddAction(new ActSliding(avatar));
        AddAction(new ActSpriting(avatar));
        AddAction(new ActJumping(avatar));
        AddAction(new ActDoubleJumping(avatar));
        AddAction(new ActOnAir(avatar));
        AddAction(new ActPlayerDead(avatar));
        AddAction(new ActHitWall(avatar));
        AddAction(new ActSideImpact(avatar));
        AddAction(new ActGrinding(avatar));
        AddAction(new ActGrindingJumping(avatar));
        AddAction(new ActBraking(avatar));
        AddAction(new ActSlaloming(avatar));
        AddAction(new ActAccelerator(avatar));
        AddAction(new ActWarp(avatar));
        AddAction(new ActWaterSkipping(avatar));

        // Snowball-mode actions mirror the basic sliding, jumping and on-air actions, plus their
        // own jetpack pickup state. The matrix keeps the player inside these states until the
        // snowball is destroyed.
        AddAction(new ActUsingJetpack(avatar));
        AddAction(new ActSnowballSliding(avatar));
        AddAction(new ActSnowballJumping(avatar));
        AddAction(new ActSnowballOnAir(avatar));
        AddAction(new ActSnowballEquipJetpack(avatar));

        AddAction(new ActEquipJetpack(avatar));
        AddAction(new ActUnequipJetpack(avatar));

        // Each kind of death has its own action. The matrix sends three of them straight to
        // RESPAWNING, and the fall death can also go to SAFETY_SPRING.
        AddAction(new ActPlayerDeadByLava(avatar));
        AddAction(new ActPlayerDeadByAcid(avatar));
        AddAction(new ActPlayerDeadByFall(avatar));

        AddAction(new ActPlayerRespawning(avatar));
        AddAction(new ActSafetySpring(avatar));

        AddAction(new ActEquipBird(avatar));
        AddAction(new ActUsingBird(avatar));

        // Snowmobile-mode actions repeat the basic set (slide, jump, double jump, on air, brake,
        // side impact) with their own jetpack pickup state, so a vehicle run has its own state
        // branch.
        AddAction(new ActSnowmobileSliding(avatar));
        AddAction(new ActSnowmobileJumping(avatar));
        AddAction(new ActSnowmobileDoubleJumping(avatar));
        AddAction(new ActSnowmobileOnAir(avatar));
        AddAction(new ActSnowmobileBraking(avatar));
        AddAction(new ActSnowmobileEquipJetpack(avatar));
        AddAction(new ActSnowmobileSideImpact(avatar));

        AddAction(new ActPortalEnter(avatar));
        AddAction(new ActPortalExit(avatar));

        AddAction(new ActStomping(avatar));
        AddAction(new ActStompingFake(avatar));

        // The vehicle-switch state is where warps and portals end. The match-end and versus states
        // follow; MOB_FINISHED and VERSUS_FINISHED are in the death exception list, so no death
        // event can pull the player out of them.
        AddAction(new ActSlidingVehicleSwitch(avatar));
        AddAction(new ActMobFinished(avatar));
        AddAction(new ActWaitingVersusStart(avatar));
        AddAction(new ActVersusFinished(avatar));

    }


    /// <summary>
    /// Builds the transition table. Each AddEventTransition call registers a source state, a target
    /// state and a new event instance that triggers the move from one to the other. The calls are
    /// grouped by source state. Most source states share one block of pickup, portal and rail
    /// entries, followed by entries for their own movement. The same event class can lead to
    /// different targets depending on the source: EvnSnowballHit goes to SNOWBALL_SLIDING from
    /// ground states but to SNOWBALL_ON_AIR from airborne ones.
    /// </summary>
    protected override void InitEventMatrix()
    {
        // The death entries must be registered before anything else. The snowball blocks further
        // down call RemoveEventTransition on the DEAD_BY_FALL entries this step creates, so those
        // entries have to exist by then.
        AddDeadTransitions();

        // Shared block for ground states: rail, accelerator, warp, jetpack use, pickups and
        // portals. Snowball and snowmobile hits land in the vehicles' sliding states because the
        // player is on the floor.
        AddEventTransition(ActionCode.SLIDING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.SLIDING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.SLIDING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SLIDING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        // Ground movement out of SLIDING. A jump goes to JUMPING, losing the floor goes to ON_AIR,
        // and the sprint, wall, brake, slalom and side-impact events enter their own states, which
        // mostly return to SLIDING later.
        AddEventTransition(ActionCode.SLIDING, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SLIDING, ActionCode.ON_AIR, new EvnNotOnFloor());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.SLIDING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SLIDING, ActionCode.BRAKING, new EvnBrake());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SLALOMING, new EvnSlalom());
        AddEventTransition(ActionCode.SLIDING, ActionCode.SIDE_IMPACT, new EvnSideImpact());



        // SLALOMING repeats the ground pickup block. Unlike SLIDING, it has no warp or accelerator
        // entry in this group.
        AddEventTransition(ActionCode.SLALOMING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SLALOMING, ActionCode.GRINDING, new EvnTouchRail());
        // Slaloming ends on EvnStopBrake, the same event that ends BRAKING. Either state returns
        // to SLIDING when that event fires.
        AddEventTransition(ActionCode.SLALOMING, ActionCode.SLIDING, new EvnStopBrake());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.BRAKING, new EvnBrake());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SLALOMING, ActionCode.ON_AIR, new EvnNotOnFloor());



        // The ground pickup block repeated for the accelerator boost state.
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        // A second accelerator hit while boosting maps back to ACCELERATOR, so boosts can chain.
        // EvnAcceleratorEnd on the next line is the only way back to plain SLIDING.
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.SLIDING, new EvnAcceleratorEnd());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.BRAKING, new EvnBrake());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.SLALOMING, new EvnSlalom());
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.HIT_WALL, new EvnHitWall());
        // A jump is allowed straight out of a boost. From ACCELERATOR there is no ON_AIR entry, so
        // leaving the floor here is not handled by this block.
        AddEventTransition(ActionCode.ACCELERATOR, ActionCode.JUMPING, new EvnJump());




        // WARP, PORTAL_ENTER and PORTAL_EXIT each wait for their own end event and then converge
        // on SLIDING_VEHICLE_SWITCH, which picks the vehicle state to resume in. For example:
        // SLIDING, then EvnWarpHit, then WARP, then EvnWarpEnd, then the switch state, then
        // SNOWMOBILE_SLIDING if a snowmobile is equipped.
        AddEventTransition(ActionCode.WARP, ActionCode.SLIDING_VEHICLE_SWITCH, new EvnWarpEnd());

        AddEventTransition(ActionCode.PORTAL_ENTER, ActionCode.SLIDING_VEHICLE_SWITCH, new EvnPortalEnterEnd());
        AddEventTransition(ActionCode.PORTAL_EXIT, ActionCode.SLIDING_VEHICLE_SWITCH, new EvnPortalExitEnd());



        // BRAKING gets the ground pickup block. It has no warp or accelerator entry, like
        // SLALOMING.
        AddEventTransition(ActionCode.BRAKING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.BRAKING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.BRAKING, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.BRAKING, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.BRAKING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.BRAKING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.BRAKING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.BRAKING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.BRAKING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.BRAKING, ActionCode.SLIDING, new EvnStopBrake());
        // Going from braking into a slalom uses its own event class, EvnSlalomFromBrake, not the
        // EvnSlalom used from SLIDING and ACCELERATOR. The two routes can therefore have different
        // trigger conditions.
        AddEventTransition(ActionCode.BRAKING, ActionCode.SLALOMING, new EvnSlalomFromBrake());
        AddEventTransition(ActionCode.BRAKING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.BRAKING, ActionCode.ON_AIR, new EvnNotOnFloor());



        // SPRINTING shares the ground pickup block and also takes accelerator hits. It falls back
        // to SLIDING on EvnStopSprint.
        AddEventTransition(ActionCode.SPRINTING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());


        AddEventTransition(ActionCode.SPRINTING, ActionCode.SLIDING, new EvnStopSprint());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SPRINTING, ActionCode.ON_AIR, new EvnNotOnFloor());



        // A side impact is left by checking contact with the floor: SLIDING if grounded, ON_AIR if
        // not.
        AddEventTransition(ActionCode.SIDE_IMPACT, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SIDE_IMPACT, ActionCode.ON_AIR, new EvnNotOnFloor());



        // Airborne states use the same pickup block as ground states, but snowball and snowmobile
        // hits lead to SNOWBALL_ON_AIR and SNOWMOBILE_ON_AIR, so the vehicle starts in its air
        // state.
        AddEventTransition(ActionCode.JUMPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.JUMPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.JUMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.JUMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.JUMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.JUMPING, ActionCode.SPRINTING, new EvnSprint());
        // Landing from any airborne state is the EvnOnFloor entry back to SLIDING. Sprint is also
        // allowed mid-air and goes straight to SPRINTING.
        AddEventTransition(ActionCode.JUMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        // Only JUMPING has both stomp routes: EvnStomp to STOMPING and EvnJumpToStomp to
        // FAKE_STOMPING. DOUBLE_JUMPING and GRINDING_JUMPING reach only STOMPING.
        AddEventTransition(ActionCode.JUMPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        AddEventTransition(ActionCode.JUMPING, ActionCode.STOMPING, new EvnStomp());
        AddEventTransition(ActionCode.JUMPING, ActionCode.FAKE_STOMPING, new EvnJumpToStomp());



        // DOUBLE_JUMPING has no DOUBLE_JUMPING entry and no other jump entry, so a second extra
        // jump cannot start from here; only landing, a stomp or the shared events leave the state.
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.STOMPING, new EvnStomp());



        // STOMPING and FAKE_STOMPING have identical outgoing entries. Once a stomp starts, the
        // player leaves it only by landing, a wall, sprint, jetpack or the shared pickups, portals
        // and rails.
        AddEventTransition(ActionCode.STOMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.STOMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.STOMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.STOMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.STOMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.STOMPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.STOMPING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.STOMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.STOMPING, ActionCode.HIT_WALL, new EvnHitWall());



        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.FAKE_STOMPING, ActionCode.HIT_WALL, new EvnHitWall());



        // WATER_SKIPPING is entered from the airborne states on EvnWaterSkip. It lacks the portal
        // entries of the other air states.
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());

        // Repeated water skips map back to WATER_SKIPPING, so a chain of skips stays in one state.
        // EvnDoubleJump further down lets the player jump out of a skip.
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());

        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.WATER_SKIPPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());



        // HIT_WALL has a single exit, EvnHitWallEnd to SLIDING. Apart from the death entries added
        // by AddDeadTransitions, nothing else interrupts a wall hit.
        AddEventTransition(ActionCode.HIT_WALL, ActionCode.SLIDING, new EvnHitWallEnd());



        // ON_AIR is reached by losing the floor from ground states, by reaching the end of a rail,
        // or by stopping the jetpack or bird. It has the full airborne block.
        AddEventTransition(ActionCode.ON_AIR, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.ON_AIR, ActionCode.USING_JETPACK, new EvnUseJetpack());
        // EvnJump from ON_AIR goes to JUMPING, so a jump can still start after walking off an
        // edge, unlike from JUMPING itself.
        AddEventTransition(ActionCode.ON_AIR, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.HIT_WALL, new EvnHitWall());




        // While grinding, the same EvnJump event goes to GRINDING_JUMPING, not JUMPING. Reaching
        // the end of the rail drops the player to ON_AIR. These two entries and the death entries
        // are the only ways out of GRINDING in this matrix.
        AddEventTransition(ActionCode.GRINDING, ActionCode.GRINDING_JUMPING, new EvnJump());
        AddEventTransition(ActionCode.GRINDING, ActionCode.ON_AIR, new EvnGrindingReachsEndOfRail());



        // GRINDING_JUMPING has the airborne block plus double jump, water skip, sprint and stomp.
        // Touching a rail again goes back to GRINDING, which allows rail-to-rail hops.
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.USING_JETPACK, new EvnUseJetpack());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.WATER_SKIPPING, new EvnWaterSkip());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.SPRINTING, new EvnSprint());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.STOMPING, new EvnStomp());
        AddEventTransition(ActionCode.GRINDING_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());



        // While flying with the jetpack, another jetpack pickup goes to EQUIP_JETPACK and an
        // unequip goes to UNEQUIP_JETPACK. There is no bird pickup entry in this block.
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.GRINDING, new EvnTouchRail());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.UNEQUIP_JETPACK, new EvnUnequipJetpack());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());
        
        // EvnStopUsingJetpack always lands in ON_AIR, never directly in SLIDING. Reaching the
        // floor afterwards goes through ON_AIR's EvnOnFloor entry.
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.ON_AIR, new EvnStopUsingJetpack());
        AddEventTransition(ActionCode.USING_JETPACK, ActionCode.HIT_WALL, new EvnHitWall());

        


        // USING_BIRD is left through a wall hit, EvnStopUsingBird to ON_AIR, or a warp, plus the
        // death entries. It is entered only through EQUIP_BIRD.
        AddEventTransition(ActionCode.USING_BIRD, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.USING_BIRD, ActionCode.ON_AIR, new EvnStopUsingBird());
        AddEventTransition(ActionCode.USING_BIRD, ActionCode.WARP, new EvnWarpHit());




        // Swaps the fall-death trigger for snowball states. The generic DEAD_BY_FALL entry from
        // AddDeadTransitions is removed and re-added with EvnDeadFallMobSnowball. EvnDeadFall now
        // leads to SAFETY_SPRING. Example: in SNOWBALL_SLIDING, EvnDeadFall firing gives
        // SAFETY_SPRING, while EvnDeadFallMobSnowball firing gives DEAD_BY_FALL.
        RemoveEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.DEAD_BY_FALL);
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.DEAD_BY_FALL, new EvnDeadFallMobSnowball());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SAFETY_SPRING, new EvnDeadFall());

        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        // Picking up another snowball while already in one maps back to SNOWBALL_SLIDING.
        // EvnSnowballDestroyed is the exit to plain SLIDING from every snowball state.
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SNOWBALL_SLIDING, new EvnSnowballHit());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SNOWBALL_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SNOWBALL_JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SNOWBALL_ON_AIR, new EvnNotOnFloor());
        // Trace of a full snowball run: JUMPING, then EvnSnowballHit, then SNOWBALL_ON_AIR, then
        // EvnOnFloor, then SNOWBALL_SLIDING, then EvnSnowballDestroyed, then SLIDING.
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.SLIDING, new EvnSnowballDestroyed());
        AddEventTransition(ActionCode.SNOWBALL_SLIDING, ActionCode.HIT_WALL, new EvnHitWall());




        // Same fall-death swap as for SNOWBALL_SLIDING. It depends on AddDeadTransitions having
        // already registered the entry being removed.
        RemoveEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.DEAD_BY_FALL);
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.DEAD_BY_FALL, new EvnDeadFallMobSnowball());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.SAFETY_SPRING, new EvnDeadFall());

        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        // The snowball hit leads from SNOWBALL_JUMPING to SNOWBALL_ON_AIR, staying within the
        // snowball state as in the other snowball states.
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.SNOWBALL_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.SNOWBALL_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.SLIDING, new EvnSnowballDestroyed());
        AddEventTransition(ActionCode.SNOWBALL_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());




        // Same fall-death swap for the last snowball state. SNOWBALL_EQUIP_JETPACK below is not
        // swapped and keeps the generic DEAD_BY_FALL entry.
        RemoveEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.DEAD_BY_FALL);
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.DEAD_BY_FALL, new EvnDeadFallMobSnowball());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.SAFETY_SPRING, new EvnDeadFall());

        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.SNOWBALL_ON_AIR, new EvnSnowballHit());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.SNOWBALL_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.SNOWBALL_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.SLIDING, new EvnSnowballDestroyed());
        AddEventTransition(ActionCode.SNOWBALL_ON_AIR, ActionCode.HIT_WALL, new EvnHitWall());



        // The snowball jetpack pickup state holds no pickup or portal entries. It resolves by
        // floor contact back to SNOWBALL_SLIDING or SNOWBALL_ON_AIR, keeping the player in
        // snowball mode.
        AddEventTransition(ActionCode.SNOWBALL_EQUIP_JETPACK, ActionCode.SNOWBALL_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWBALL_EQUIP_JETPACK, ActionCode.SNOWBALL_ON_AIR, new EvnNotOnFloor());



        // Snowmobile states keep the death entries from AddDeadTransitions unchanged, unlike the
        // snowball ones. They share warp, accelerator, bird and portal entries, but have no rail
        // or jetpack-use entries.
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_SLIDING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_ON_AIR, new EvnNotOnFloor());
        // Snowmobile braking starts on EvnSnowmobileBrake but ends on the shared EvnStopBrake
        // event, back to SNOWMOBILE_SLIDING.
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_BRAKING, new EvnSnowmobileBrake());
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_SIDE_IMPACT, new EvnSideImpact());
        // EvnSnowmobileDestroyed drops the player to plain SLIDING from every snowmobile state,
        // including the side-impact and braking states. The jetpack pickup state is the exception.
        AddEventTransition(ActionCode.SNOWMOBILE_SLIDING, ActionCode.SLIDING, new EvnSnowmobileDestroyed());




        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        // The snowmobile double jump uses its own event class, EvnSnowmobileDoubleJump, not the
        // EvnDoubleJump used on foot.
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_DOUBLE_JUMPING, new EvnSnowmobileDoubleJump());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_SIDE_IMPACT, new EvnSideImpact());
        AddEventTransition(ActionCode.SNOWMOBILE_JUMPING, ActionCode.SLIDING, new EvnSnowmobileDestroyed());




        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SNOWMOBILE_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SNOWMOBILE_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SNOWMOBILE_SIDE_IMPACT, new EvnSideImpact());
        AddEventTransition(ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SLIDING, new EvnSnowmobileDestroyed());




        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.SNOWMOBILE_ON_AIR, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.SNOWMOBILE_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.SNOWMOBILE_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.SNOWMOBILE_SIDE_IMPACT, new EvnSideImpact());
        AddEventTransition(ActionCode.SNOWMOBILE_ON_AIR, ActionCode.SLIDING, new EvnSnowmobileDestroyed());




        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.ACCELERATOR, new EvnAcceleratorHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.WARP, new EvnWarpHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.EQUIP_BIRD, new EvnBirdHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.PORTAL_ENTER, new EvnPortalEnterHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.PORTAL_EXIT, new EvnPortalExitHit());

        // A snowmobile pickup while braking maps back to SNOWMOBILE_BRAKING, so the brake is not
        // cancelled by the pickup.
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_BRAKING, new EvnSnowmobileHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_EQUIP_JETPACK, new EvnJetpackHit());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.HIT_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_SLIDING, new EvnStopBrake());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_ON_AIR, new EvnNotOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SNOWMOBILE_SIDE_IMPACT, new EvnSideImpact());
        AddEventTransition(ActionCode.SNOWMOBILE_BRAKING, ActionCode.SLIDING, new EvnSnowmobileDestroyed());




        // Like the snowball version, the snowmobile jetpack pickup state resolves only by floor
        // contact, back into the snowmobile's sliding or air state.
        AddEventTransition(ActionCode.SNOWMOBILE_EQUIP_JETPACK, ActionCode.SNOWMOBILE_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_EQUIP_JETPACK, ActionCode.SNOWMOBILE_ON_AIR, new EvnNotOnFloor());



        // A snowmobile side impact can destroy the vehicle and go to SLIDING. Otherwise it returns
        // to the snowmobile's ground or air state depending on floor contact.
        AddEventTransition(ActionCode.SNOWMOBILE_SIDE_IMPACT, ActionCode.SLIDING, new EvnSnowmobileDestroyed());
        AddEventTransition(ActionCode.SNOWMOBILE_SIDE_IMPACT, ActionCode.SNOWMOBILE_SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.SNOWMOBILE_SIDE_IMPACT, ActionCode.SNOWMOBILE_ON_AIR, new EvnNotOnFloor());



        // The on-foot jetpack pickup state resolves the same way, to SLIDING or ON_AIR depending
        // on the floor.
        AddEventTransition(ActionCode.EQUIP_JETPACK, ActionCode.SLIDING, new EvnOnFloor());
        AddEventTransition(ActionCode.EQUIP_JETPACK, ActionCode.ON_AIR, new EvnNotOnFloor());


        
        // EvnVehicleEquipped is one event class configured with a VehicleType, so the snowmobile
        // and snowball checks are two instances of it. The EvnAlways entry to SLIDING covers the
        // case of no vehicle.
        AddEventTransition(ActionCode.SLIDING_VEHICLE_SWITCH, ActionCode.SNOWMOBILE_SLIDING, new EvnVehicleEquipped(VehicleType.Snowmobile));
        AddEventTransition(ActionCode.SLIDING_VEHICLE_SWITCH, ActionCode.SNOWBALL_SLIDING, new EvnVehicleEquipped(VehicleType.Snowball));
        AddEventTransition(ActionCode.SLIDING_VEHICLE_SWITCH, ActionCode.SLIDING, new EvnAlways());
        
        

        // UNEQUIP_JETPACK and EQUIP_BIRD pass straight through. Their only registered exit is an
        // EvnAlways entry, to SLIDING and USING_BIRD respectively.
        AddEventTransition(ActionCode.UNEQUIP_JETPACK, ActionCode.SLIDING, new EvnAlways());
        


        AddEventTransition(ActionCode.EQUIP_BIRD, ActionCode.USING_BIRD, new EvnAlways());
        


        // The DEAD, DEAD_BY_ACID and DEAD_BY_LAVA states all wait for EvnRespawn and go to
        // RESPAWNING.
        AddEventTransition(ActionCode.DEAD, ActionCode.RESPAWNING, new EvnRespawn());
        AddEventTransition(ActionCode.DEAD_BY_ACID, ActionCode.RESPAWNING, new EvnRespawn());
        AddEventTransition(ActionCode.DEAD_BY_LAVA, ActionCode.RESPAWNING, new EvnRespawn());
        
        AddEventTransition(ActionCode.DEAD_BY_FALL, ActionCode.RESPAWNING, new EvnRespawn());
        // The fall death has a second exit. EvnSafetySpring leads to SAFETY_SPRING, the same state
        // snowball states reach directly on EvnDeadFall.
        AddEventTransition(ActionCode.DEAD_BY_FALL, ActionCode.SAFETY_SPRING, new EvnSafetySpring());
        
    }


    /// <summary>
    /// Adds the four death transitions to every state except those in the exception list, so that
    /// each death is available without listing it per state. InitEventMatrix calls this first.
    /// </summary>
    private void AddDeadTransitions()
    {
        // States that never take a death transition: the four death states themselves (so a death
        // cannot restart another), RESPAWNING, SAFETY_SPRING, and the two match-end states.
        ActionCode[] exceptions = new ActionCode[] {
            ActionCode.RESPAWNING,
            ActionCode.SAFETY_SPRING,
            ActionCode.DEAD,
            ActionCode.DEAD_BY_ACID,
            ActionCode.DEAD_BY_FALL,
            ActionCode.DEAD_BY_LAVA,
            ActionCode.MOB_FINISHED,
            ActionCode.VERSUS_FINISHED
        };
        
        // One event instance per death kind is handed to AddEventTransitionFromAllStates together
        // with the target state. For example, EvnTouchLava fired in SPRINTING leads to
        // DEAD_BY_LAVA, but fired in RESPAWNING it leads nowhere, because RESPAWNING is excluded.
        AddEventTransitionFromAllStates(ActionCode.DEAD_BY_LAVA, new EvnTouchLava(), exceptions);
        AddEventTransitionFromAllStates(ActionCode.DEAD_BY_ACID, new EvnTouchAcid(), exceptions);
        // The snowball states later replace this DEAD_BY_FALL entry with their own trigger and
        // reuse EvnDeadFall for SAFETY_SPRING.
        AddEventTransitionFromAllStates(ActionCode.DEAD_BY_FALL, new EvnDeadFall(), exceptions);
        AddEventTransitionFromAllStates(ActionCode.DEAD, new EvnDead(), exceptions);
    }
}
