// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.LocalUser: the signed-in player of the Local platform.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : UserProfile, ILocalUser
	{
		private readonly Local platform;
		internal readonly List<IUserProfile> friendList = new List<IUserProfile>();

		public LocalUser(Local platform) : base("Player", "local-user", UserState.Online)
		{
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(this, callback);
		}

		/// <summary>Friends are already in memory, so this calls back true at once.</summary>
		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null) callback(true);
		}

		public IUserProfile[] friends { get { return friendList.ToArray(); } }
		public bool authenticated { get; internal set; }
	}
}
