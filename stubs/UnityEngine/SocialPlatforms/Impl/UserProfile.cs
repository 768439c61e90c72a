// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.UserProfile: a user's name, id, presence and picture.
namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public UserProfile(string name, string id, UserState state)
		{
			userName = name;
			this.id = id;
			this.state = state;
		}

		public string userName { get; internal set; }
		public string id { get; internal set; }
		public UserState state { get; internal set; }
		/// <summary>No picture is loaded: always null.</summary>
		public Texture2D image { get; internal set; }
	}
}
