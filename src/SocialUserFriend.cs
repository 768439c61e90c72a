/// <summary>
/// A friend of the signed-in player, as the social service lists them. Picture128 is the picture
/// at 128 pixels, asked of the picture service with the same size parameter the leaderboard uses
/// for the player's own avatar.
/// </summary>
public class SocialUserFriend
{
	public string Id;
	public string Name;
	public string Picture;

	public string Picture128
	{
		get
		{
			if (string.IsNullOrEmpty(Picture))
			{
				return Picture;
			}
			return Picture + "?sz=128";
		}
	}

	public SocialUserFriend()
	{
	}
}
