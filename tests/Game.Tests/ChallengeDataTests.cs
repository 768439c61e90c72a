/*
 * Checks the challenge model BeldeToData against JSON. A full challenge is decoded, encoded back
 * with Encode and decoded again, and both copies must show the same fields and enum values. A
 * challenge with empty Requirements and Mission objects must take the defaults and encode to
 * nothing. Validate must refuse a challenge with one required field removed or zeroed, and its
 * message must name that field. Every case decodes through MiniJSON into a Hashtable and hands it
 * to the BeldeToData constructor.
 */
using System.Collections;
using Xunit;

namespace Game.Tests
{
	/// <summary>The challenge data model: a challenge as the server sends it, encoded back as the admin console sends it, and Validate.</summary>
	public class ChallengeDataTests : GameTest
	{
		/// <summary>
		/// A complete challenge that passes Validate. The last test edits one field of it with
		/// string replacements, so these exact substrings, trailing commas included, must stay in
		/// it.
		/// </summary>
		const string ServerJson = "{\"Version\":0,\"ChallengeId\":7,\"QualifObjective\":1500,\"QualifCurrent\":320,\"StartDate\":1700000000," +
			"\"ChallengeDurationInDays\":5,\"RewardType\":2,\"RewardItemId\":\"412\",\"RewardItemCount\":2,\"State\":0," +
			"\"DefTitle\":\"Ice run\",\"DefSubtitle\":\"Go far\",\"DefDescription\":\"Run 500 m on a snowmobile\",\"IconGroup\":\"Mobs\",\"IconId\":\"mob_3\"," +
			"\"Requirements\":{\"TrackLevel\":2,\"MaxDeaths\":3,\"Vehicle\":0,\"VehicleIndestructible\":true,\"WeatherId\":1,\"WeatherLevel\":2,\"MaxDistance\":500,\"BombType\":1,\"BombDuration\":30,\"DisablePenguin\":true,\"DisableAllTraps\":true}," +
			"\"Mission\":{\"MissionType\":7,\"MissionAmount\":500,\"MissionAmountProgress\":1,\"MissionIconType\":4,\"MissionSingleLife\":true,\"MissionItemTag\":\"coin\",\"MissionNpcType\":1}}";

		static BeldeToData Decode(string json)
		{
			return new BeldeToData((Hashtable)MiniJSON.jsonDecode(json));
		}

		[Fact]
		public void AChallengeReadFromJsonAndEncodedBackKeepsItsFields()
		{
			BeldeToData read = Decode(ServerJson);
			// This is a round trip: Encode must write every field the decode reads, or the second
			// copy checked in the loop below loses it.
			BeldeToData back = Decode(read.Encode());

			foreach (BeldeToData mob in new[] { read, back }) {
				Assert.Equal(7, mob.ChallengeId);
				Assert.Equal(1500, mob.QualifObjective);
				Assert.Equal(320, mob.QualifCurrent);
				Assert.Equal(1700000000, mob.StartDate);
				Assert.Equal(5, mob.ChallengeDurationInDays);
				Assert.Equal(BeldeToRewardType.SHOP_ITEM, mob.RewardType);
				Assert.Equal("412", mob.RewardItemId);
				Assert.Equal(2, mob.RewardItemCount);
				Assert.Equal(BeldeToChallengeState.OPEN, mob.State);
				Assert.Equal("Ice run", mob.DefTitle);
				Assert.Equal("Go far", mob.DefSubtitle);
				Assert.Equal("Run 500 m on a snowmobile", mob.DefDescription);
				Assert.Equal("Mobs", mob.IconGroup);
				Assert.Equal("mob_3", mob.IconId);

				// Fields absent from the JSON must come out at their defaults in both copies:
				// TrackType here, and DisableBombPenguin, MissionSingleEvent and MissionItemId
				// below. MissionItemId, for example, gives an empty string, not null.
				Assert.Equal(BeldeToTrackType.FLATLAND, mob.Requirements.TrackType);
				// Numbers map to enum members: TrackLevel 2 reads as HARD, Vehicle 0 as NORMAL,
				// WeatherId 1 as NORMAL and BombType 1 as TIMED_BOMB_MISSION.
				Assert.Equal(BeldeToTrackLevel.HARD, mob.Requirements.TrackLevel);
				Assert.Equal(3, mob.Requirements.MaxDeaths);
				Assert.Equal(BeldeToVehicleType.NORMAL, mob.Requirements.Vehicle);
				Assert.True(mob.Requirements.VehicleIndestructible);
				Assert.Equal(BeldeToWeatherType.NORMAL, mob.Requirements.WeatherId);
				Assert.Equal(2, mob.Requirements.WeatherLevel);
				Assert.Equal(500, mob.Requirements.MaxDistance);
				Assert.Equal(BeldeToBombType.TIMED_BOMB_MISSION, mob.Requirements.BombType);
				Assert.Equal(30, mob.Requirements.BombDuration);
				Assert.True(mob.Requirements.DisablePenguin);
				Assert.False(mob.Requirements.DisableBombPenguin);
				Assert.True(mob.Requirements.DisableAllTraps);

				Assert.Equal(MissionType.ReachDistance, mob.Mission.MissionType);
				Assert.Equal(500, mob.Mission.MissionAmount);
				Assert.Equal(1, mob.Mission.MissionAmountProgress);
				Assert.Equal(MissionIconType.Blizzard, mob.Mission.MissionIconType);
				Assert.False(mob.Mission.MissionSingleEvent);
				Assert.True(mob.Mission.MissionSingleLife);
				Assert.Equal("coin", mob.Mission.MissionItemTag);
				Assert.Equal(string.Empty, mob.Mission.MissionItemId);
				Assert.Equal(NpcType.Eskimo, mob.Mission.MissionNpcType);
			}

			string error;
			// Only the re-encoded copy is validated, and a success leaves the error message empty
			// rather than null.
			Assert.True(back.Validate(out error));
			Assert.Equal(string.Empty, error);
		}

		[Fact]
		public void MissingRequirementsTakeTheServerDefaultsAndAreLeftOutWhenEncoded()
		{
			// An absent key is not the same as zero. Vehicle 0 in the full challenge reads NORMAL,
			// while no Vehicle key reads SNOWMOBILE; likewise, no State key gives COMPLETED rather
			// than OPEN.
			BeldeToData mob = Decode("{\"ChallengeId\":2,\"Requirements\":{},\"Mission\":{}}");

			Assert.Equal(BeldeToTrackLevel.SNOW, mob.Requirements.TrackLevel);
			Assert.Equal(BeldeToVehicleType.SNOWMOBILE, mob.Requirements.Vehicle);
			Assert.Equal(BeldeToWeatherType.SNOW, mob.Requirements.WeatherId);
			Assert.Equal(BeldeToRewardType.NONE, mob.RewardType);
			Assert.Equal(BeldeToChallengeState.COMPLETED, mob.State);
			// Encoding leaves out values still at their defaults, so both sections encode to empty
			// collections.
			Assert.Empty(mob.Requirements.Encode());
			Assert.Empty(mob.Mission.Encode());
		}

		[Fact]
		public void ValidateRefusesAnInvalidChallengeWithItsMessage()
		{
			string error;
			// Each key is removed together with its trailing comma, so the JSON stays well formed
			// and only one check fails; the expected message pins which check that is.
			Assert.False(Decode(ServerJson.Replace("\"RewardType\":2,", "")).Validate(out error));
			Assert.Equal("Missing Reward Type", error);

			// A zero objective is refused, not only a missing one.
			Assert.False(Decode(ServerJson.Replace("\"QualifObjective\":1500", "\"QualifObjective\":0")).Validate(out error));
			Assert.Equal("Invalid QualifObjective", error);

			Assert.False(Decode(ServerJson.Replace("\"IconId\":\"mob_3\",", "")).Validate(out error));
			Assert.Equal("Missing Icon Id", error);

			Assert.False(Decode(ServerJson.Replace("\"MissionType\":7,", "")).Validate(out error));
			Assert.Equal("Invalid Mission Type", error);

			Assert.False(Decode(ServerJson.Replace("\"MissionIconType\":4,", "")).Validate(out error));
			Assert.Equal("Invalid Mission Icon", error);
		}
	}
}
