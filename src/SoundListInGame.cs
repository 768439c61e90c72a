/// <summary>
/// Fills the in-game sound table through the InitSoundList override, with one registration call per
/// sound. Each call passes its ID, asset name, count, loop flag, category, volume, fade-out,
/// minimum distance and maximum distance, in the column order the header comment gives. IDs run
/// without gaps from 0 to 139 in call order. The 140 rows cover music at 0–4, then GUI and
/// character effects, pickups, weather, enemies, traps, avatar voices and race cues. Rows 51, 52
/// and 109 to 134 go through AddSoundPropLazy instead of AddSoundProp.
/// </summary>
public class SoundListInGame : SoundList {
    /// <summary>
    /// IDs are numbered within each list: here ID 5 is Click, while the menu and credits lists
    /// register their own Click under ID 2. An ID therefore only identifies a sound together with
    /// the list that registered it.
    /// </summary>
    protected override void InitSoundList() {
        //ID--------------name-------------------numSounds---loop------type----------volume--fadeOut---minDist----maxDist
        AddSoundProp(0, "M - Chiptune 3 - A", 1, false, SndType.SND_MUSIC, 35, 29.5f, 5f, 100f);
        AddSoundProp(1, "M - Chiptune 3 - C1", 1, false, SndType.SND_MUSIC, 35, 10.75f, 5f, 100f);
        AddSoundProp(2, "M - Chiptune 3 - D", 1, false, SndType.SND_MUSIC, 35, 29.5f, 5f, 100f);
        // Pause music is the only row among IDs 0 to 4 with the loop flag set.
        AddSoundProp(3, "M - Chiptune Pause", 1, true, SndType.SND_MUSIC, 35, 0, 5f, 100f);
        AddSoundProp(4, "M - Chiptune Endgame", 1, false, SndType.SND_MUSIC, 35, 0, 5f, 100f);

        //-----------------------------------------------------------------------------
        AddSoundProp(5, "Click", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(6, "Purchase", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);

        //character----------------------------------------------------------------
        AddSoundProp(7, "Action_SlidingLoop", 1, true, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(8, "Action_Jump", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(9, "Action_DoubleJump", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(10, "Action_Brake", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        // Accelerate is the quietest character row at volume 25, half the 50 used by most action
        // rows; the landing, dive and rail jump rows from ID 19 to 22 use 100.
        AddSoundProp(11, "Action_Accelerate", 1, false, SndType.SND_FX_OFTEN, 25, 0, 5f, 100f);
        AddSoundProp(12, "Action_SlidingSprintLoop", 1, true, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(13, "Action_Obstacle bounce", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(14, "Action_TripStart", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(15, "Action_LandHardest", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(16, "Action_SideImpact", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(17, "Action_Smack1", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(18, "Action_Smack2", 1, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(19, "Action_LandEasy", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(20, "Action_LandHard", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(21, "Action_Dive", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(22, "Action_RailJump", 1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        //Bonuses-----------------------------------------------------------------
        AddSoundProp(23, "Bonuses_Skully", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(24, "Bonuses_Treasure", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(25, "Bonuses_Buck", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(26, "Bonuses_Life", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(27, "Bonuses_MysteryBox", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(28, "Bonuses_Shield", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(29, "Bonuses_AdrenalineUP", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(30, "Bonuses_AdrenalineDOWN", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        //Jump etc---------------------------------------------------------------
        AddSoundProp(31, "Event_NearMiss", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(32, "Event_AdrenalineBonus", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(33, "Dismember", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        // Impact_Blunt is the only row in this block with a wider distance pair, 50 to 150,
        // instead of the 5 to 100 used by the rest.
        AddSoundProp(34, "Impact_Blunt", 1, false, SndType.SND_FX, 100, 0, 50f, 150f);
        AddSoundProp(35, "Impale", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(36, "Explode", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(37, string.Empty, 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(38, string.Empty, 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(39, "FallIntoAbyss", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        //PowerUps
        AddSoundProp(40, "JetpackPickup", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(41, "JetpackLoop", 1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(42, "JetpackNoFuel", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(43, "SnowmobileStart", 1, false, SndType.SND_FX, 75, 0, 5f, 100f);
        AddSoundProp(44, "SnowmobileLoop", 1, true, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(45, "SnowmobileImpact", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(46, "SnowballPickup", 1, false, SndType.SND_FX, 50, 0, 5f, 100f);
        AddSoundProp(47, "SnowballRoll", 1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        AddSoundProp(48, "BirdPickup", 1, false, SndType.SND_FX, 50, 0, 5f, 100f);
        // BirdAirtime loops but is registered as SND_FX at volume 30, while the jetpack,
        // snowmobile and snowball loops use SND_FX_OFTEN.
        AddSoundProp(49, "BirdAirtime", 1, true, SndType.SND_FX, 30, 0, 5f, 100f);
        AddSoundProp(50, "BirdFlap", 1, false, SndType.SND_FX_OFTEN, 75, 0, 5f, 100f);

        // The two squawks go through AddSoundPropLazy and pass 0 in the numSounds column, unlike
        // the 1 of the bird rows above.
        AddSoundPropLazy(51, "BirdSquawk_Eagle", 0, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundPropLazy(52, "BirdSquawk_Dino", 0, false, SndType.SND_FX, 100, 0, 5f, 100f);

        //Weather EVENT ----------------------------------------------------------
        AddSoundProp(53, "WeatherWarning", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        //Meteor
        AddSoundProp(54, "MeteorSpawn", 0, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(55, "MeteorExplosion1", 0, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(56, "MeteorExplosion2", 0, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(57, "MeteorExplosion3", 0, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);
        AddSoundProp(58, "MeteorImpact", 0, false, SndType.SND_FX_OFTEN, 50, 0, 5f, 100f);

        //Thunder
        AddSoundProp(59, "LightningStart", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(60, "LightningLoop", 1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(61, "LightningBackground", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        //Blizzard
        AddSoundProp(62, "BlizzardLoop", 1, true, SndType.SND_FX_OFTEN, 75, 0, 5f, 100f);

        //Others
        AddSoundProp(63, "LuckyBreak", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        AddSoundProp(64, "MissionComplete", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(65, "ResurrectUse", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(66, "ShieldUse", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(67, "SafetySpringUse", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(68, "Respawn", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(69, "Portal_Start", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(70, "Portal_End", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        // Eskimo and penguin rows use distances 100 and 200 rather than 5 and 100. Most of them
        // pass -1 for numSounds, a value also used by every trap row from 92 to 104.
        AddSoundProp(71, "Eskimo_Idle1", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(72, "Eskimo_Idle2", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(73, "Eskimo_Idle3", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(74, "Eskimo_SpearToss", 1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(75, "Eskimo_Die1", 0, false, SndType.SND_FX, 100, 0, 100f, 200f);
        AddSoundProp(76, "Eskimo_Die2", 0, false, SndType.SND_FX, 100, 0, 100f, 200f);

        AddSoundProp(77, "Penguin_Idle1", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(78, "Penguin_Idle2", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(79, "Penguin_Follow", -1, false, SndType.SND_FX_OFTEN, 100, 0, 100f, 200f);
        AddSoundProp(80, "Penguin_Die", -1, false, SndType.SND_FX, 100, 0, 100f, 200f);

        AddSoundProp(81, "ReaperClose", 1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(82, "ReaperSwing", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(83, "FleshChunk", 0, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(84, "BloodSpurr", 0, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        AddSoundProp(85, "BombTic", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        AddSoundProp(86, "Bomb_TooLate", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);

        AddSoundProp(87, "Warp_Start", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(88, "Warp_End", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        // Warp_Loop sets minimum and maximum distance both to 2000; no other row in the list uses
        // a distance that large.
        AddSoundProp(89, "Warp_Loop", 1, true, SndType.SND_FX_OFTEN, 100, 0, 2000f, 2000f);

        AddSoundProp(90, "TreeDestroyed", 0, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(91, "TrapDestroyed", 0, false, SndType.SND_FX, 100, 0, 5f, 100f);

        //Traps
        AddSoundProp(92, "SpikerActivated", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(93, "BearTrapActivated", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(94, "ImpalerMatActivated", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(95, "SliceTosserShoot", -1, false, SndType.SND_FX, 100, 0, 100f, 300f);
        AddSoundProp(96, "Guillotine_HitGround", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(97, "TrapRearm", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(98, "ImpalerMatRearm", -1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(99, "SawLoop", -1, true, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);
        // The acid and lava loops share volume 75 and distances 50 to 300; SliceTosserShoot also
        // reaches 300 but starts at 100.
        AddSoundProp(100, "AcidLoop", -1, true, SndType.SND_FX, 75, 0, 50f, 300f);
        AddSoundProp(101, "LavaLoop", -1, true, SndType.SND_FX, 75, 0, 50f, 300f);
        // LaserSkullLoop is the quietest trap row, at volume 50 with distances 100 to 200.
        AddSoundProp(102, "LaserSkullLoop", -1, true, SndType.SND_FX, 50, 0, 100f, 200f);
        AddSoundProp(103, "GrinderLoop", -1, true, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(104, "WreckballLoop", -1, true, SndType.SND_FX, 100, 0, 5f, 100f);


        //GUI BANK --------------------------------------------------
        AddSoundProp(105, "PopUp-in", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(106, "PopUp-Out", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        // NewHighscore and BonusPoints sit in the GUI block but register under the effect
        // categories SND_FX and SND_FX_OFTEN rather than SND_GUI.
        AddSoundProp(107, "NewHighscore", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(108, "BonusPoints", 1, false, SndType.SND_FX_OFTEN, 100, 0, 5f, 100f);

        //Characters ROAR ---------------------------------------------
        //ALIEN
        AddSoundPropLazy(109, "Alien_Ouch1", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(110, "Alien_Ouch2", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(111, "Alien_Ouch3", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(112, "Alien_Yahoo1", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(113, "Alien_IntroYell", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        //FRED
        AddSoundPropLazy(114, "Fred_Ouch1", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(115, "Fred_Ouch2", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(116, "Fred_Excited1", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(117, "Fred_Excited2", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(118, "Fred_IntroYell", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        //FRIDA
        AddSoundPropLazy(119, "Frida_Ouch1", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(120, "Frida_Ouch2", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(121, "Frida_Ouch3", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        // Frida_Yahoo2 takes ID 122, ahead of Frida_Yahoo1 at 123; each row is identified by its
        // ID, not by the numeral in its name.
        AddSoundPropLazy(122, "Frida_Yahoo2", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(123, "Frida_Yahoo1", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(124, "Frida_IntroYell", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        //YETI
        AddSoundPropLazy(125, "Yeti_Ouch1", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(126, "Yeti_Ouch2", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(127, "Yeti_Ouch3", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(128, "Yeti_Excited1", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(129, "Yeti_IntroYell", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        //DUDE
        AddSoundPropLazy(130, "Dude_Ouch1", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(131, "Dude_Ouch2", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(132, "Dude_Ouch3", 1, false, SndType.SND_AVATAR, 100, 0, 5f, 100f);
        AddSoundPropLazy(133, "Dude_Excited1", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);
        AddSoundPropLazy(134, "Dude_IntroYell", 1, false, SndType.SND_AVATAR, 30, 0, 5f, 100f);

        // These GUI rows follow the avatar block, so IDs 135 to 137 sit apart from the other
        // SND_GUI rows at 5, 6, 105 and 106.
        AddSoundProp(135, "SlideLeft", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(136, "Mission-StarAssigned", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);
        AddSoundProp(137, "LevelUp", 1, false, SndType.SND_GUI, 100, 0, 5f, 100f);

        //Race
        AddSoundProp(138, "RaceCountdown", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
        AddSoundProp(139, "RaceStart", 1, false, SndType.SND_FX, 100, 0, 5f, 100f);
    }
}
