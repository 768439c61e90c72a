// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.AchievementDescription: an achievement's id, title and text.
namespace UnityEngine.SocialPlatforms.Impl
{
	public class AchievementDescription : IAchievementDescription
	{
		public AchievementDescription(string id, string title, string achievedDescription)
		{
			this.id = id;
			this.title = title;
			this.achievedDescription = achievedDescription;
		}

		public string id { get; set; }
		public string title { get; internal set; }
		/// <summary>No picture is loaded: always null.</summary>
		public Texture2D image { get; internal set; }
		public string achievedDescription { get; internal set; }
	}
}
