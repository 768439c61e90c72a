/*
 * Maps a MissionIconType to a skin id through a static string table indexed by the enum's integer
 * value. The table is built on first lookup. GetSkinId returns an empty string for values past the
 * table's end.
 */
using UnityEngine;


public class MissionIconFactory
{
	/// <summary>
	/// Null until the first GetSkinId call. Slots that are never assigned stay null, so an in-range
	/// value without an entry returns null rather than an empty string.
	/// </summary>
	private static string[] missionIconSkins;

	public static string GetSkinId( MissionIconType iconType )
	{
		InitFactory();

		if( (int)iconType < missionIconSkins.Length )
		{
			return missionIconSkins[ (int)iconType ];
		}

		return string.Empty;
	}

	private static void InitFactory()
	{
		// The null check builds the table once; later calls reuse it.
		if( missionIconSkins == null )
		{
			// The size must stay above the highest index written (43); writing a larger index
			// throws IndexOutOfRangeException.
			missionIconSkins = new string[ 44 ];
			// Each enum member's integer value is its slot, so two members sharing a value would
			// have the later assignment win.
			missionIconSkins[ (int)MissionIconType.Adrenaline ] = "Icon_Adrenaline";
			missionIconSkins[ (int)MissionIconType.Air ] = "Icon_Air";
			missionIconSkins[ (int)MissionIconType.Bird ] = "Icon_Bird";
			missionIconSkins[ (int)MissionIconType.Blizzard ] = "Icon_Blizzard";
			missionIconSkins[ (int)MissionIconType.Buck ] = "Icon_Buck";
			missionIconSkins[ (int)MissionIconType.Crush ] = "Icon_Crush";
			missionIconSkins[ (int)MissionIconType.Danger ] = "Icon_Danger";
			missionIconSkins[ (int)MissionIconType.Distance ] = "Icon_Distance";
			missionIconSkins[ (int)MissionIconType.DoubleJump ] = "Icon_DoubleJump";
			missionIconSkins[ (int)MissionIconType.Frosty ] = "Icon_Frosty";
			missionIconSkins[ (int)MissionIconType.Grind ] = "Icon_Grind";
			missionIconSkins[ (int)MissionIconType.Jetpack ] = "Icon_Jetpack";
			missionIconSkins[ (int)MissionIconType.Jump ] = "Icon_Jump";
			missionIconSkins[ (int)MissionIconType.Lightning ] = "Icon_Lightning";
			missionIconSkins[ (int)MissionIconType.Meteor ] = "Icon_Meteor";
			missionIconSkins[ (int)MissionIconType.Mob ] = "Icon_Mob";
			missionIconSkins[ (int)MissionIconType.Mystery ] = "Icon_Mystery";
			missionIconSkins[ (int)MissionIconType.NearMiss ] = "Icon_NearMiss";
			missionIconSkins[ (int)MissionIconType.Penguin ] = "Icon_Penguin";
			missionIconSkins[ (int)MissionIconType.Skullies ] = "Icon_Skullies";
			missionIconSkins[ (int)MissionIconType.Slalom ] = "Icon_Slalom";
			missionIconSkins[ (int)MissionIconType.Smack ] = "Icon_Smack";
			missionIconSkins[ (int)MissionIconType.Snowball ] = "Icon_Snowball";
			missionIconSkins[ (int)MissionIconType.Snowmobile ] = "Icon_Snowmobile";
			missionIconSkins[ (int)MissionIconType.Spear ] = "Icon_Spear";
			missionIconSkins[ (int)MissionIconType.Speed ] = "Icon_Speed";
			missionIconSkins[ (int)MissionIconType.Treasure ] = "Icon_Treasure";
			missionIconSkins[ (int)MissionIconType.Vehicle ] = "Icon_Vehicle";
			//////////////// Rewards
			missionIconSkins[ (int)MissionIconType.Life ] = "Icon_Life";
			missionIconSkins[ (int)MissionIconType.Shield ] = "Icon_Shield";
			missionIconSkins[ (int)MissionIconType.LuckyBreak ] = "Icon_LuckyBreak";
			missionIconSkins[ (int)MissionIconType.Resurrect ] = "Icon_Resurrect";
			missionIconSkins[ (int)MissionIconType.SafetySpring ] = "Icon_SafetySpring";
			missionIconSkins[ (int)MissionIconType.Vault ] = "Icon_Vault";
			missionIconSkins[ (int)MissionIconType.Warp ] = "Icon_Warp";
			missionIconSkins[ (int)MissionIconType.Skip ] = "Icon_Skip";
			missionIconSkins[ (int)MissionIconType.Highscore ] = "Icon_Highscore";

			// Slots 38 to 43 are filled by literal index rather than by enum member, so a
			// MissionIconType whose integer equals one of these indexes gets that skin. These
			// lines run last and would overwrite any earlier entry with the same index.
			missionIconSkins[ 38 ] = "Icon_Fruit";
			missionIconSkins[ 39 ] = "Icon_Chicken";
			missionIconSkins[ 40 ] = "Icon_Cake";
			missionIconSkins[ 41 ] = "Icon_Shop";
			missionIconSkins[ 42 ] = "Icon_FieldKick";

			missionIconSkins[ 43 ] = "Icon_Sun";
		}
	}
}
