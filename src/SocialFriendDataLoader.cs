/*
 * Shows one social friend's name and picture on a GUI3DText and a GUI3DObject. The friend can be
 * given directly, as the local player, or by id, and an id is resolved through
 * SocialFriendsManager, waiting for its friends-loaded event if the list is not ready. A cached
 * picture comes from SocialTextureCacheManager. Otherwise the URL is queued on requestDispatcher,
 * the material's original texture is shown as a placeholder, and Update polls the cache until the
 * picture arrives.
 */
using UnityEngine;

public class SocialFriendDataLoader : MonoBehaviour
{
	public SocialTextureLoader requestDispatcher;
	public GUI3DText username;
	public int maxUsernameLen = 10;
	
	public GUI3DObject friendImage;
	/// <summary>
	/// Captured once from the material's initial texture and reused as the placeholder whenever no
	/// picture is available.
	/// </summary>
	private Texture2D nopicTexture;
	
	private string friendIdToLoad;
	private SocialUserFriend friend;
	/// <summary>
	/// False while a picture request is outstanding; Update polls the cache only in that state.
	/// </summary>
	private bool loaded;
		
	public void Start()
	{
		if (friend == null)
		{
			UpdateUserImage();
		}
	} // Start()
	
	public void LoadFriend (string id)
	{
		friendIdToLoad = id;
	
		if (MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.FriendsLoaded)
		{
			SocialUserFriend friend = 
				MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.GetFriend (id);
			if (friend != null)
			{
				LoadFriend (friend);
			}
			else
			{
				Clear (id);
			}
		}
		else
		{
			// Until the list loads, the raw id is shown as the name and the picture falls back to
			// the placeholder.
			Clear (id);
			
			friendIdToLoad = id;
			// Removing the handler before adding it keeps repeated calls from stacking duplicate
			// handlers.
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded -= OnFacebookFriendsLoaded;
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded += OnFacebookFriendsLoaded;
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.RequestFriends();
		}
	} // LoadFriend (string id)
	
	private void OnFacebookFriendsLoaded ()
	{
		MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded -= OnFacebookFriendsLoaded;
		// A LoadFriend(friend) or LoadPlayer call made in the meantime nulls the pending id, so a
		// late event leaves that newer choice untouched.
		if (!string.IsNullOrEmpty (friendIdToLoad))
		{
			SocialUserFriend friend = 
				MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.GetFriend (friendIdToLoad);
			
			if (friend != null)
			{
				LoadFriend (friend);
			} else {
				Clear(friendIdToLoad);
			}
		}
	}
	
	public void LoadFriend (SocialUserFriend friend)
	{
		if (friend == null) return;
		friendIdToLoad = null;
		this.friend = friend;
		
		UpdateUserName();
		UpdateUserImage();
	} // LoadFriend (SocialUserFriend friend)
	
	public void LoadPlayer()
	{
		friendIdToLoad = null;
		
		friend = new SocialUserFriend();
		friend.Id = GamePlayer.FacebookPlayerId;
		friend.Name = GamePlayer.PlayerName;
		friend.Picture = GamePlayer.PlayerPicture;
		
		LoadFriend (friend);
	} // LoadPlayer()
	
	public void Clear (string defaultName = "")
	{
		friend = null;
		
		if (username)
		{
			username.Text = defaultName;
			username.RefreshText();
		}
		
		UpdateUserImage();
	} // Clear()
	
	private void UpdateUserName()
	{
		if (username && friend != null)
		{
			string name = friend.Name;
			// With maxUsernameLen 10, an 11-letter name keeps its first 10 letters and gains
			// "...", so the shown string is 13 characters.
			if (name.Length > maxUsernameLen)
			{
				name = name.Substring(0, maxUsernameLen) + "...";
			}
			
			username.Text = name;
			username.RefreshText();
		}
	} // UpdateUserName()

	private void UpdateUserImage()
	{
		if (friendImage)
		{
			friendImage.RefreshUV();
			if (!nopicTexture && !friendImage.IsSkinned)
			{
				if (friendImage.ImageMaterial.mainTexture)
				{
					nopicTexture = (Texture2D)friendImage.ImageMaterial.mainTexture;
				}
				else
				{
					Debug.LogError("Missing 'friend face' texture in material " + friendImage.ImageMaterial);
				}
			}
			
			if (friend != null && !string.IsNullOrEmpty(friend.Picture128))
			{
				if (SocialTextureCacheManager.ContainsTexture(friend.Picture128))
				{
					loaded=true;
					LoadTexture(SocialTextureCacheManager.GetTexture(friend.Picture128));
				}
				else
				{
					requestDispatcher.AddRequest(friend.Picture128);
					loaded=false;
					LoadTexture(nopicTexture);
				}
			}
			else
			{
				loaded=true;
				LoadTexture(nopicTexture);
			}
		}
	} // UpdateUserImage()
	
	private void LoadTexture(Texture2D tex)
	{
		friendImage.ImageMaterial.mainTexture=tex;
		friendImage.RefreshUV();
	} // LoadTexture()
	
	public void Update()
	{	
		if ( (!loaded) 
			&& friendImage
			&& friend != null 
			&& !string.IsNullOrEmpty(friend.Picture128) 
			&& SocialTextureCacheManager.ContainsTexture(friend.Picture128))
		{
			UpdateUserImage();
		}
	} // Update()
} // SocialFriendDataLoader
