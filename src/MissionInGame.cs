using System;
using UnityEngine;

/// <summary>
/// Mission which lives in game events.
/// </summary>
public class MissionInGame : Mission
{
    /// <summary>
    /// Type of the mission.
    /// </summary>
    public MissionType missionType;

    /// <summary>
    /// The state of the player.
    /// </summary>
    public string avatarState;

    /// <summary>
    /// The game difficulty.
    /// </summary>
    public string gameDifficulty;

    /// <summary>
    /// The used vehicle id.
    /// </summary>
    public string usingVehicleId;

    /// <summary>
    /// The weather id.
    /// </summary>
    public string weatherId;

    /// <summary>
    /// The weather level (0-N - 0 is the first).
    /// </summary>
    public string weatherLevel;

    /// <summary>
    /// The minimum player level.
    /// </summary>
    public string minPlayerLevel;

    /// <summary>
    /// The location of the mission.
    /// </summary>
    public string location;

    /// <summary>
    /// The item id (shopItemId).
    /// </summary>
    public string itemId;

    /// <summary>
    /// The item tag (Currency or Skill)
    /// </summary>
    public string itemTag;

    /// <summary>
    /// The item type (Start, NoCash, Misc, ...)
    /// </summary>
    public string itemType;

    /// <summary>
    /// The previous vehicle id.
    /// </summary>
    public string previousVehicleId;

    /// <summary>
    /// The npc type id
    /// </summary>
    public string npcType;

    /// <summary>
    /// The minimum adrenaline multiplier needed
    /// </summary>
    public string adrenalineMultiplier;

    /// <summary>
    /// Whether the requirements met progress has been shown the first time.
    /// </summary>
    private bool requirementsMetProgressShown;

    /// <summary>
    /// Gets the player.
    /// </summary>    
    private PlayerAvatar GetPlayer()
    {
        // Returns null outside a run, so every caller that needs the avatar must check the result
        // before using it; Unity's object truthiness makes a destroyed avatar fail the check too.
        if (insideIngame)
        {
            return CharHelper.GetAvatar();
        }
        return null;
    }

    /// <summary>
    /// Adds the listeners for each mission.
    /// </summary>
    protected override void AddListeners()
    {
        //only use this mission if we are playing
        if (!insideIngame)
        {
            // Outside a run no listener is registered at all, so an in-game mission never makes
            // progress from menus or the shop.
            return;
        }

        //special cases

        //weatherId => required to survive cases
        if (!string.IsNullOrEmpty(weatherId))
        {
            // Registered on top of the mission-type listener, so a mission with a weather
            // requirement shows its progress as soon as that weather starts, not only when a
            // counted event arrives.
            AddListener("startedWeather", (OnGameEvent)ShowProgressIfRequirementsMet);
        }

        //usingVehicleId => required to equip cases
        if (!string.IsNullOrEmpty(usingVehicleId))
        {
            // For missions that need a vehicle, equipping it is the moment the requirements can
            // first become true, so progress is shown then.
            AddListener("VehicleEquippedEvent", (OnGameEvent)ShowProgressIfRequirementsMet);
        }

        //check for each mission type and add listeners if needed
        switch(missionType)
        {
            case MissionType.CollectItem:
                {
                    AddListener("itemCollected", (OnGameEvent)OnItemCollectedEvent);
                    break;
                }
                         
            case MissionType.EquipVehicle:
                {       
                    AddListener("VehicleEquippedEvent", (OnGameEvent)OnVehicleEquippedEvent);
                    break;
                }

            case MissionType.SurviveWeather:
                {
                    AddListener("survivedWeather", (OnGameEvent)OnSurvivedWeatherEvent);
                    break;
                }      

            case MissionType.AirTime:
                {
                    AddListener("airtime", (OnGameEvent)OnMissionTimeEvent);
                    break;
                }

            case MissionType.NoAccidentsDistance:
                {
                    AddListener("noaccidentsdistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }

            case MissionType.TrapTriggered:
                {
                    AddListener("traptriggered", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.ReachDistance:
                {
                    AddListener("reacheddistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }
                      
            case MissionType.ActionJump:
                {
                    AddListener("actionjump", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.ActionDoubleJump:
                {
                    AddListener("actiondoublejump", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.ActionSlalom:
                {
                    AddListener("actionslalom", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.ActionStomp:
                {
                    AddListener("actionstomp", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.CollectSkullies:
                {
                    AddListener("skulliescollected", (OnGameEvent)OnSkulliesCollectedEvent);
                    break;
                }

            case MissionType.CollectSkulliesCombo:
                {
                    AddListener("skulliescollectedcombo", (OnGameEvent)OnSkulliesCollectedEvent);
                    break;
                }

            case MissionType.ReachAdrenalineMultiplier:
                {
                    AddListener("reachedadrenalinemultiplier", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.HoldAdrenalineMultiplier:
                {
                    AddListener("adrenalinetime", (OnGameEvent)OnAdrenalineTimeEvent);
                    break;
                }
            
            case MissionType.HitEskimo:
                {
                    // HitEskimo, SmashEskimo, KillNpcs and FieldKick all listen to "npckilled";
                    // only the handler decides which kills count.
                    AddListener("npckilled", (OnGameEvent)OnEskimoKilledHitEvent);
                    break;
                }

            case MissionType.SmashEskimo:
                {
                    AddListener("npckilled", (OnGameEvent)OnEskimoKilledSmashEvent);
                    break;
                }

            case MissionType.NearMiss:
                {
                    AddListener("nearMissEvent", (OnGameEvent)OnNearMissEvent);
                    break;
                }

            case MissionType.SprintDistance:
                {
                    AddListener("sprintingdistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }
            case MissionType.DestroyItem:
                {
                    AddListener("itemDestroyed", (OnGameEvent)OnItemDestroyedEvent);
                    break;
                }
                      
            case MissionType.TravelDistanceVehicle:
                {
                    AddListener("vehicledistance", (OnGameEvent)OnTravelDistanceVehicleEvent);
                    break;
                }

            case MissionType.UseWarp:
                {
                    AddListener("warpused", (OnGameEvent)OnMissionEvent);
                    break;
                }
                  
            case MissionType.TravelDistanceWarp:
                {
                    AddListener("warpdistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }

            case MissionType.CollectSkulliesTreasureCave:
                {
                    // CollectSkullies, CollectSkulliesTreasureCave and CollectSkulliesOnAir share
                    // "skulliescollected" and differ only by the filter in their handlers.
                    AddListener("skulliescollected", (OnGameEvent)OnSkulliesCollectedTreasureCaveEvent);
                    break;
                }

            case MissionType.KillNpcs:
                {
                    AddListener("npckilled", (OnGameEvent)OnNpcKilledEvent);
                    break;
                }

            case MissionType.UseShield:
                {
                    AddListener("shieldused", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.UseSafetySpring:
                {
                    AddListener("safetyspringused", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.SurviveTime:
                {
                    AddListener("survivetime", (OnGameEvent)OnMissionTimeEvent);
                    break;
                }

            case MissionType.UseResurrect:
                {
                    AddListener("resurrectused", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.GetLuckyBreak:
                {
                    AddListener("gotluckybreak", (OnGameEvent)OnMissionEvent);
                    break;
                }

            case MissionType.RailGrindDistance:
                {
                    AddListener("grinddistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }

            case MissionType.ReaperCloseDistance:
                {
                    AddListener("reaperclosedistance", (OnGameEvent)OnMissionDistanceEvent);
                    break;
                }

            case MissionType.LeaveEskimoBehind:
                {
                    AddListener("npcbehind", (OnGameEvent)OnNpcBehindEskimoEvent);
                    break;
                }

            case MissionType.ScorePoints:
                {
                    AddListener("scorepoints", (OnGameEvent)OnMissionPointsEvent);
                    break;
                }

            case MissionType.CollectSkulliesOnAir:
                {
                    AddListener("skulliescollected", (OnGameEvent)OnSkulliesCollectedOnAirEvent);
                    break;
                }

            case MissionType.FieldKick:
                {
                    AddListener("npckilled", (OnGameEvent)OnFieldKickEvent);
                    break;
                }                      
                default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Show progress when all requirements are met. One time only.
    /// </summary>
    private void ShowProgressIfRequirementsMet(object sender, GameEvent e)
    {
        //requirements met progress one time only
        if (!requirementsMetProgressShown)
        {
            // The flag is set only when the requirements pass, so a failed check leaves the
            // one-time display available for a later event.
            if (ValidateCommonRequirements())
            {
                requirementsMetProgressShown = true;
                TryToShowProgress();
            }
        }
    }

    /// <summary>
    /// Sees if the Eskimo has been left behind
    /// </summary>
    private void OnNpcBehindEskimoEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            // Assumes only NpcBehidEvent is raised under "npcbehind"; any other event type makes
            // the cast throw.
            NpcBehidEvent missionEvent = (NpcBehidEvent)e;
            if (missionEvent.npcType == NpcType.Eskimo || missionEvent.npcType == NpcType.EskimoDouble || missionEvent.npcType == NpcType.EskimoCarrier || missionEvent.npcType == NpcType.EskimoBombs)
            {
                IncreaseProgress(1);
            }
        }
    }

    /// <summary>
    /// Sees if an npc has been killed
    /// </summary>
    private void OnNpcKilledEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            NpcKilledEvent missionEvent = (NpcKilledEvent)e;
            // An empty npcType counts every kind of NPC; otherwise the enum name must match,
            // ignoring case.
            if (ValidateStringParameter(npcType, missionEvent.npcType.ToString()))
            {
                if (missionEvent.npcType == NpcType.EskimoDouble)
                {
                    // An EskimoDouble counts as two kills, so a target of 10 can be reached with 5
                    // of them.
                    IncreaseProgress(2);
                }
                else
                {
                    IncreaseProgress(1);
                }
            }
        }
    }

    /// <summary>
    /// Sees if an npc has been killed
    /// </summary>
    private void OnFieldKickEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            NpcKilledEvent missionEvent = (NpcKilledEvent)e;
            // Only Hit kills count here, but unlike HitEskimo any NPC type qualifies and the
            // npcType field is ignored.
            if (missionEvent.killType == NpcKilledEvent.KillType.Hit)
            {
                if (missionEvent.npcType == NpcType.EskimoDouble)
                {
                    IncreaseProgress(2);
                }
                else
                {
                    IncreaseProgress(1);
                }
            }
        }
    }

    /// <summary>
    /// A mission skullies event has taken place (collect skullies)
    /// Need to use parameters.
    /// </summary>
    private void OnSkulliesCollectedEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            MissionSkulliesEvent missionevent = (MissionSkulliesEvent)e;
            // Pickups that arrive while no avatar exists, such as outside a run, are ignored.
            if (GetPlayer())
            {
                IncreaseProgress(missionevent.amount);
            }
        }
    }

    /// <summary>
    /// A mission skullies event has taken to on air
    /// </summary>
    private void OnSkulliesCollectedOnAirEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            MissionSkulliesEvent missionevent = (MissionSkulliesEvent)e;
            if (GetPlayer() && missionevent.skulliesLocation == PickupLocationType.Air)
            {
                IncreaseProgress(missionevent.amount);
            }
        }
    }

    /// <summary>
    /// A mission skullies event has taken place on the treasure cave (collect skullies)
    /// </summary>
    private void OnSkulliesCollectedTreasureCaveEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            MissionSkulliesEvent missionevent = (MissionSkulliesEvent)e;
            // Only pickups made while the track reports being inside the portal count toward this
            // mission.
            if (GetPlayer() && TrackManager.Instance.InsidePortal)
            {
                IncreaseProgress(missionevent.amount);
            }
        }
    }

    /// <summary>
    /// Sees if an eskimo has been hit
    /// </summary>
    private void OnEskimoKilledHitEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            NpcKilledEvent missionEvent = (NpcKilledEvent)e;
            if (missionEvent.npcType == NpcType.Eskimo || missionEvent.npcType == NpcType.EskimoDouble || missionEvent.npcType == NpcType.EskimoCarrier || missionEvent.npcType == NpcType.EskimoBombs)
            {
                if (missionEvent.killType == NpcKilledEvent.KillType.Hit)
                {
                    if (missionEvent.npcType == NpcType.EskimoDouble)
                    {
                        IncreaseProgress(2);
                    }
                    else
                    {
                        IncreaseProgress(1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sees if an eskimo has been smashed
    /// </summary>
    private void OnEskimoKilledSmashEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            NpcKilledEvent missionEvent = (NpcKilledEvent)e;
            if (missionEvent.npcType == NpcType.Eskimo || missionEvent.npcType == NpcType.EskimoDouble || missionEvent.npcType == NpcType.EskimoCarrier || missionEvent.npcType == NpcType.EskimoBombs)
            {
                if (missionEvent.killType == NpcKilledEvent.KillType.Smash)
                {
                    if (missionEvent.npcType == NpcType.EskimoDouble)
                    {
                        IncreaseProgress(2);
                    } 
                    else
                    {
                        IncreaseProgress(1);
                    }	
                }
            }
        }
    }

    /// <summary>
    /// A mission travel distance vehicle event has taken place (travel distance vehicle)
    /// Need to use parameters.
    /// </summary>
    private void OnTravelDistanceVehicleEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            MissionVehicleDistanceEvent missionevent = (MissionVehicleDistanceEvent)e;
            // Matched against the event's vehicle, which is checked again against the equipped or
            // spare vehicle in ValidateCommonRequirements.
            if (ValidateStringParameter(usingVehicleId, missionevent.vehicleType.ToString()))
            {
                // A single-event mission takes the run total reported by the event, so progress is
                // set by the best run; otherwise each partial step is added to progress.
                if (this.singleEvent)
                {
                    IncreaseProgress(missionevent.total);
                }
                else
                {
                    IncreaseProgress(missionevent.partial);
                }
            }
        }
    }

    /// <summary>
    /// A mission time event has taken place (hold adrenaline for X)
    /// </summary>
    private void OnMissionTimeEvent(object sender, GameEvent e)
    {
        // Shared by AirTime and SurviveTime.
        if (ValidateCommonRequirements())
        {
            MissionTimeEvent missionevent = (MissionTimeEvent)e;
            if (this.singleEvent)
            {
                IncreaseProgress(missionevent.total);
            }
            else
            {
                IncreaseProgress(missionevent.partial);
            }
        }
    }

    /// <summary>
    /// A mission distance event has taken place (travel distance underground)
    /// </summary>
    private void OnMissionDistanceEvent(object sender, GameEvent e)
    {
        // Shared by every distance mission: NoAccidents, Reach, Sprint, Warp, RailGrind and
        // ReaperClose.
        if (ValidateCommonRequirements())
        {
            MissionDistanceEvent missionevent = (MissionDistanceEvent)e;
            if (this.singleEvent)
            {
                IncreaseProgress(missionevent.total);
            }
            else
            {
                IncreaseProgress(missionevent.partial);
            }
        }
    }

    /// <summary>
    /// A mission points event has taken place (score points)
    /// </summary>
    private void OnMissionPointsEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            MissionPointsEvent missionevent = (MissionPointsEvent)e;
            // Each event's points are added, so the event is expected to carry a delta rather than
            // the run score.
            IncreaseProgress(missionevent.points);
        }
    }

    /// <summary>
    /// An item destroyed event has taken place (destroy Skullie with Rage)
    /// </summary>
    private void OnItemDestroyedEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            ItemDestroyedEvent missionevent = (ItemDestroyedEvent)e;
            // Uses the same item filter as collecting and near-miss events, so itemId, itemTag and
            // itemType narrow all three alike.
            if (ValidateItemParameters(missionevent.item, missionevent.itemTag))
            {
                IncreaseProgress(1);
            }
        }
    }

    /// <summary>
    /// Near miss a power item mission updater
    /// </summary>
    private void OnNearMissEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            NearMissEvent missionevent = (NearMissEvent)e;
            if (ValidateItemParameters(missionevent.item, missionevent.itemTag))
            {
                IncreaseProgress(1);
            }
        }
    }

    /// <summary>
    /// A mission time event has taken place (hold adrenaline for X)
    /// Makes use of AdrenalineTime event because effects need to be taken into account.
    /// </summary>
    private void OnAdrenalineTimeEvent(object sender, GameEvent e)
    {
        // Here failing the requirements is not just ignored: once the multiplier drops below the
        // required level, all accumulated time is lost.
        if (ValidateCommonRequirements())
        {
            MissionTimeEvent missionevent = (MissionTimeEvent)e;
            if (this.singleEvent)
            {
                IncreaseProgress(missionevent.total);
            }
            else
            {
                IncreaseProgress(missionevent.partial);
            }
        }
        else
        {
            //Reset progress, because multiplier has dropped.
            this.ResetProgress();
        }
    }

    /// <summary>
    /// A item collected event has taken place (collect 1 at this location)
    /// Need to use parameters.
    /// </summary>
    private void OnItemCollectedEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            ItemCollectedEvent missionevent = (ItemCollectedEvent)e;
            if (ValidateItemParameters(missionevent.item, missionevent.itemTag))
            {
                IncreaseProgress(1);
            }
        }
    }

    /// <summary>
    /// A vehicle has been equipped event. (Use SWAN this time)
    /// </summary>
    private void OnVehicleEquippedEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            VehicleEquippedEvent missionevent = (VehicleEquippedEvent)e;
            if (ValidateStringParameter(usingVehicleId, missionevent.vehicleType.ToString()))
            {
                // Both the new and the previous vehicle must match; an empty field on either side
                // accepts any vehicle.
                if (ValidateStringParameter(previousVehicleId, missionevent.vehicleTypePrevious.ToString()))
                {
                    IncreaseProgress(1);
                }
            }

        }
    }

    /// <summary>
    /// An event in wich the player has survived a weather
    /// </summary>
    private void OnSurvivedWeatherEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            //just keep adding all amounts (if mission, it might be specific amount of points)
            IncreaseProgress(1);
        }
    }

    /// <summary>
    /// An event in wich the player has achieved the mission
    /// </summary>
    private void OnMissionEvent(object sender, GameEvent e)
    {
        if (ValidateCommonRequirements())
        {
            //just keep adding all amounts (if mission, it might be specific amount of points)
            MissionEvent missionevent = (MissionEvent)e;
            // Progress grows by the event's amount, not by one, so a single event can add several
            // steps.
            IncreaseProgress(missionevent.amount);
        }
    }

    /// <summary>
    /// Method called before the progress is taken from the player.
    /// Overrides the realtime progress.
    /// </summary>
    protected override int OnGetProgressRealTime()
    {
        // Realtime progress is read from avatar flags only during a run; otherwise it falls back
        // to the stored value.
        if (GetPlayer())
        {
            AvatarFlags flags = GetPlayer().flags;

            // The null check matters because the avatar may exist before its flags are set up.
            if (flags != null)
            {
                switch (missionType)
                {
                    case MissionType.AirTime:
                        {
                            if (ValidateCommonRequirements())
                            {
                                // AirTime reports the live flag in whole units; the fraction is
                                // dropped by the int cast, so 2.9 reads as 2.
                                return (int)flags.airTime;
                            }

                            // When the requirements fail, the switch is left and the stored
                            // progress from the base class is returned.
                            break;
                        }

                    case MissionType.ReachDistance:
                        {
                            return CalculateDistanceMissionProgressRealtime(flags.travelledDistance, flags.travelledDistancePartial);
                        }

                    case MissionType.NoAccidentsDistance:
                        {
                            return CalculateDistanceMissionProgressRealtime(flags.travelledDistanceSinceLastAccident, flags.travelledDistanceSinceLastAccidentPartial);
                        }

                    case MissionType.SprintDistance:
                        {
                            return CalculateDistanceMissionProgressRealtime(flags.sprintingDistance, flags.sprintingDistancePartial);
                        }

                    case MissionType.RailGrindDistance:
                        {
                            return CalculateDistanceMissionProgressRealtime(flags.grindDistance, flags.grindDistancePartial);
                        }

                    case MissionType.ReaperCloseDistance:
                        {
                            return CalculateDistanceMissionProgressRealtime(flags.reaperCloseDistance, flags.reaperCloseDistancePartial);
                        }
                    case MissionType.TravelDistanceVehicle:
                        {
                            return CalculateVehicleDistanceMissionProgressRealtime(flags.vehicleDistance, flags.vehicleDistancePartial);
                        }

                    case MissionType.ScorePoints:
                        {
                            if (ValidateCommonRequirements())
                            {
                                // ScorePoints shows the current run score while requirements hold,
                                // not the accumulated points.
                                return flags.score;
                            }

                            break;
                        }
                }
            }
        }

        //other missions, just get progress normally
        return base.OnGetProgressRealTime();
    }

    /// <summary>
    /// Method called when progress of this mission is reset.
    /// </summary>
    protected override void OnResetProgress()
    {
        //reset the progress met
        requirementsMetProgressShown = false;
    }

    /// <summary>
    /// Returns the value of progress in this mission type.
    /// In this mission the total travelled distance is needed, taking also into account the active player requirements
    /// </summary>
    private int CalculateDistanceMissionProgressRealtime(float total, float partial)
    {
        // If the requirements fail, the stored progress is shown unchanged, so distance covered
        // under the wrong conditions never appears.
        if (ValidateCommonRequirements())
        {
            if (singleEvent)
            {
                return (int)total;
            }
            else
            {
                // Stored progress plus the distance not yet committed, e.g. 120 stored + 35.7
                // partial reads as 155.
                return (int)(progress + partial);
            }
        }

        return progress;
    }

    /// <summary>
    /// Returns the value of progress in this mission type.
    /// In this mission the total travelled distance is needed, taking also into account the active player requirements
    /// </summary>
    private int CalculateVehicleDistanceMissionProgressRealtime(float total, float partial)
    {
        if (ValidateCommonRequirements())
        {
            if (singleEvent)
            {
                // Same rule as the plain distance version, but fed by vehicle distance flags.
                return (int)total;
            }
            else
            {
                return (int)(progress + partial);
            }
        }

        return progress;
    }

    /// <summary>
    /// Method called to see if this mission can be activated.
    /// </summary>
    /// <returns><c>true</c>, if be activated was canned, <c>false</c> otherwise.</returns>
    /// <param name="iteration">Iteration.</param>
    /// <param name="difficulty">Difficulty.</param>
    protected override bool OnCanBeActivated(int iteration, int difficulty)
    {
        bool validationPassed = true;

        switch (missionType)
        {
            //validate by amount
            case MissionType.ReachAdrenalineMultiplier:
                {
                    // Uses the amount for this iteration and difficulty, so the mission is offered
                    // only if the player's BonusCap can reach it; it is never offered without an
                    // avatar.
                    validationPassed = ValidateMaxAdrenaline(GetParameterAmount(iteration, difficulty));
                    break;
                }
        }

        // Activation checks unlocked difficulty and location, while progress checks the selected
        // ones in ValidateCommonRequirements.
        return validationPassed && ValidatePlayerLevel(minPlayerLevel) && ValidateUnlockedDifficulty(gameDifficulty) && ValidateUnlockedLocation(location);
    }

    protected override bool OnValidateRequirements()
    {
        if (!ValidateCommonRequirements())
        {
            return false;
        }

        //requirements validated
        return true;
    }

    /// <summary>
    /// Method which validates that the player can make progress in this mission.
    /// Taking into account all the properties.
    /// </summary>
    protected bool ValidateCommonRequirements()
    {
        // Every condition treats an empty or unparsable field as met, so a mission with no fields
        // set always passes.
        return (ValidateAvatarState(avatarState) && 
            ValidateSelectedDifficulty(gameDifficulty) && 
            ValidateEquippedVehicle(usingVehicleId) && 
            ValidateActiveWeather(weatherId) && 
            ValidateActiveWeatherLevel(weatherLevel) && 
            ValidatePlayerLevel(minPlayerLevel) && 
            ValidateSelectedLocation(location) &&
            ValidateAdrenalineMultiplier(adrenalineMultiplier));
    }

    /// <summary>
    /// Validates the avatar state.
    /// </summary>
    private bool ValidateAvatarState(string avatarState)
    {
        // Compares the state object's ToString with the configured name, ignoring case, so
        // renaming a state breaks missions that name it.
        return string.IsNullOrEmpty(avatarState) || (GetPlayer() && (string.Equals(GetPlayer().avatarStateMachine.GetCurrentState().ToString(), avatarState, StringComparison.InvariantCultureIgnoreCase)));
    }

    /// <summary>
    /// Validates the player level.
    /// </summary>
    private bool ValidatePlayerLevel(string level)
    {
        int levelInt;
        // A level that cannot be parsed as an int is treated as no requirement, not as a failure.
        if (!string.IsNullOrEmpty(level) && int.TryParse(level, out levelInt))
        {
            return (PlayerAccount.GameData.Level >= levelInt);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Validates the max Adrenaline
    /// </summary>
    private bool ValidateMaxAdrenaline(int amount)
    {     
        if (GetPlayer())
        {
            return PlayerAccount.GameData.BonusCap >= amount;
        }
        return false;
    }

    /// <summary>
    /// Validates that the needed difficulty level is unlocked for a mission
    /// </summary>
    private bool ValidateUnlockedDifficulty(string difficulty)
    {
        //if there is any difficulty set, check if it is unlocked
        if (!string.IsNullOrEmpty(difficulty))
        {
            if (StringUtil.EnumEquals(DifficultyType.Easy, difficulty, true))
            {
                // Easy is the lowest level, so it passes whenever the unlocked level is not
                // negative.
                return (int)LevelUpManager.Instance.UnlockedLevel >= 0;
            }

            if (StringUtil.EnumEquals(DifficultyType.Normal, difficulty, true))
            {
                return (int)LevelUpManager.Instance.UnlockedLevel >= 1;
            }

            if (StringUtil.EnumEquals(DifficultyType.Hard, difficulty, true))
            {
                return (int)LevelUpManager.Instance.UnlockedLevel >= 2;
            }

            if (StringUtil.EnumEquals(DifficultyType.Nightmare, difficulty, true))
            {
                return (int)LevelUpManager.Instance.UnlockedLevel >= 3;
            }
        }
        // A difficulty name that matches none of the four is treated as unlocked.
        return true;
    }

    /// <summary>
    /// Validates that a location is unlocked
    /// </summary>
    private bool ValidateUnlockedLocation(string location)
    {
        // Passes -1 when the name is not a LocationType, which is a shop item id that is not
        // expected to have been bought.
        return string.IsNullOrEmpty(location) || Shop.Instance.HasPurchasedItem(StringUtil.GetEnumValueFromString(typeof(LocationType), location, -1, true));
    }

    /// <summary>
    /// Validates the selected difficulty.
    /// </summary>
    private bool ValidateSelectedDifficulty(string difficulty)
    {
        // Compares by enum name, ignoring case under the current culture.
        return string.IsNullOrEmpty(difficulty) || (string.Equals(difficulty, DifficultyParameters.Instance.CurrentDifficulty.ToString(), StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Validates the selected location.
    /// </summary>
    private bool ValidateSelectedLocation(string location)
    {
        return string.IsNullOrEmpty(location) || (string.Equals(location, DefaultTrackGenerator.Instance.ActiveLocation.ToString(), StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Validates an equipped avatar
    /// </summary>
    private bool ValidateEquippedVehicle(string vehicleId)
    {
        // The vehicle counts whether it is the active or the inactive one, so carrying it without
        // riding it is enough.
        return (string.IsNullOrEmpty(vehicleId) || (GetPlayer() && GetPlayer().ActiveVehicle && ValidateStringParameter(vehicleId, GetPlayer().ActiveVehicle.vehicleType.ToString())) || (GetPlayer() && GetPlayer().InactiveVehicle && ValidateStringParameter(vehicleId, GetPlayer().InactiveVehicle.vehicleType.ToString())));
    }

    /// <summary>
    /// Validates weather is active and correct one
    /// </summary>
    private bool ValidateActiveWeather(string weatherId)
    {
        return string.IsNullOrEmpty(weatherId) || (WeatherManager.Instance.ActiveWeather != null && ValidateStringParameter(weatherId, WeatherManager.Instance.ActiveWeather.weatherType.ToString()));
    }

    /// <summary>
    /// Validates the weather level.
    /// </summary>
    private bool ValidateActiveWeatherLevel(string weatherLevel)
    {
        int weatherLevelInt;
        if (!string.IsNullOrEmpty(weatherLevel) && int.TryParse(weatherLevel, out weatherLevelInt))
        {
            // Passes only when weather is active and its level is at least the one given, counting
            // from 0.
            return (WeatherManager.Instance.ActiveWeather != null && WeatherManager.Instance.ActiveWeather.Level >= weatherLevelInt);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Validates a string parameter
    /// </summary>
    private bool ValidateStringParameter(string parameter, string value)
    {
        // An empty parameter means no restriction; otherwise the match ignores case under the
        // current culture.
        return string.IsNullOrEmpty(parameter) || string.Equals(parameter, value, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Validates the adrenaline multiplier.
    /// </summary>
    private bool ValidateAdrenalineMultiplier(string parameter)
    {
        int parameterInt;
        if (!string.IsNullOrEmpty(parameter) && int.TryParse(parameter, out parameterInt))
        {
            // Without an avatar, a set multiplier requirement always fails.
            return (GetPlayer() && GetPlayer().adrenaline.GetLevel() >= parameterInt);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Validates the item parameters (itemid, itemTag)
    /// </summary>
    private bool ValidateItemParameters(Item item, string itemTag)
    {
        // The tag is compared exactly and case-sensitively, while itemType ignores case; a null
        // item fails whenever itemId or itemType is set.
        return (string.IsNullOrEmpty(this.itemTag) || this.itemTag == itemTag) && (string.IsNullOrEmpty(itemId) || (item != null && item.itemId == itemId)) && (string.IsNullOrEmpty(itemType) || (item != null && ValidateStringParameter(itemType, item.itemType.ToString())));
    }

    /// <summary>
    /// Replaces the wildcards in the mission name.
    /// </summary>
    public override string ReplaceWildcardsInName(string name)
    {
        //replaces
        name = base.ReplaceWildcardsInName(name);

        //First check if not empty and it's a integer
        int parameterInt;
        // A weatherLevel that is not an int leaves "{weatherLevel}" in the name unchanged.
        if (!string.IsNullOrEmpty(weatherLevel) && int.TryParse(weatherLevel, out parameterInt))
        {
            //replace weatherLevel wildcards by the amount + 1 because the int value of mapId starts in 0
            name = name.Replace("{weatherLevel}", (parameterInt + 1).ToString());
        }

        //return replaced name
        return name;
    }
}
