/*
 * Shows a friends-only score leaderboard and streams profile pictures into a texture cache. When
 * the transition manager enters the "Leaderboard" state and the local user is authenticated, the
 * friend list from SocialFriendsManager becomes a score query. OnScoresResult then filters, sorts
 * and re-ranks the answer, fills the page slider and jumps to the player's page. Update runs a
 * separate throttled download queue: AddRequest enqueues URLs, at most MAX_CONCURRENT_REQUESTS
 * downloads run at once, and each finished one goes to SocialTextureCacheManager. The processing
 * icon shows while downloads are pending, and inviteText serves as the status line for processing,
 * empty and failed states.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardGUI : MonoBehaviorSingletonGUI3D<LeaderboardGUI>
{
	public LeaderboardResetText resetText;
	public GUI3DPopFrontTransition processingIcon;
	
	public GUI3DButton retryButton;
	
	public LeaderboardPageSlider pageSlider;
	public LeaderboardPageButton nextButton;
	public LeaderboardPageButton previousButton;
	
	public GUI3DText inviteText;
	
	/// <summary>
	/// Upper bound on how many friend ids go into one score query; friends past it are skipped in
	/// dictionary enumeration order.
	/// </summary>
	public static int MAX_FRIENDS = 30;
	
	/// <summary>
	/// One queued picture download. The URL is kept so the finished WWW can be cached under it, or
	/// re-queued on error; request stays null until Update starts it.
	/// </summary>
	public class TextureRequest
	{
		public string url;
		public WWW request;
		
		public TextureRequest(string url)
		{
			this.url = url;
			this.request = null;
		}
	}
	
	public static int MAX_CONCURRENT_REQUESTS = 2;
	
	/// <summary>
	/// Minimum seconds between starting two downloads. It grows by 0.05 on every failed download,
	/// up to 1.5, so three errors from the start value make it 0.2. Being static, the slower pace
	/// is shared by every instance.
	/// </summary>
	public static float TEXTURE_REQUEST_DELAY = 0.05f;
	
	/// <summary>
	/// Waiting URLs in arrival order; an entry moves to pendingRequests only when its download is
	/// started.
	/// </summary>
	private Queue<TextureRequest> requestQueue = new Queue<TextureRequest>();
	private List<TextureRequest> pendingRequests = new List<TextureRequest>();
	
	/// <summary>
	/// -1 means no player page is known, and SlideToPlayerPage then does nothing.
	/// </summary>
	private int playerPageIndex = -1;
	
	/// <summary>
	/// Friends keyed by Id, so a duplicate Id keeps only the last entry; score rows are matched
	/// back to names and pictures through it.
	/// </summary>
	private Dictionary<string, SocialUserFriend> friends;
	
	private BackendLeaderboardsBase bl;
	
	/// <summary>
	/// Set after the first successful score answer. From then on LoadFacebookFriendsData no longer
	/// reads friends or sends queries.
	/// </summary>
	bool loadedData = false;
	
	/// <summary>
	/// Keeps re-entering the state from reloading once an authenticated load has started.
	/// </summary>
	private bool loggedIn = false;
	
	public void AddRequest(string url)
	{
		// Null or empty URLs are dropped, so Update never starts a download without an address.
		if(!string.IsNullOrEmpty(url))
			requestQueue.Enqueue(new TextureRequest(url));
	}
	
	/// <summary>
	/// Only waiting URLs are dropped; downloads already started keep running and are still cached.
	/// </summary>
	public void ClearRequestQueue()
	{
		requestQueue.Clear();
	}
	
	private float timeCounter = 0.0f;
	
	/// <summary>
	/// Called by the transition manager on each state change. A load starts only for the
	/// "Leaderboard" state, and only while no authenticated load has been done.
	/// </summary>
	public void OnLeaderboardGUILoad(string state)
	{
		if(state == "Leaderboard")
		{
			Debug.Log("Entering leaderboard");
			if(!loggedIn)
			{
				LoadLeaderboard();
			}
		}
	}
	
	public void Update()
	{
		// The counter keeps growing between starts, so after an idle stretch the next queued URL
		// starts on the very next frame.
		timeCounter += Time.deltaTime;
		
		// Finished entries are gathered first because pendingRequests cannot be changed while it
		// is enumerated.
		List<TextureRequest> toRemove = new List<TextureRequest>();
		
		foreach(TextureRequest request in pendingRequests)
		{
			if(request.request != null && string.IsNullOrEmpty(request.request.error) && request.request.isDone)
			{
				SocialTextureCacheManager.CacheTexture(request.url, request.request);
				toRemove.Add(request);
			}
			else if(!string.IsNullOrEmpty(request.request.error))
			{
				// A failed download is dropped from the pending list and its URL goes to the back
				// of the queue, and the delay is raised so retries come more slowly.
				TEXTURE_REQUEST_DELAY = Mathf.Min(1.5f,TEXTURE_REQUEST_DELAY + 0.05f);
				
				toRemove.Add(request);
				Debug.Log("ERROR LOADING IMAGE, DELAY: " + TEXTURE_REQUEST_DELAY);
				
				AddRequest(request.url);
			}
		}
		
		if(toRemove.Count > 0)
		{
			foreach(TextureRequest request in toRemove)
			{
				pendingRequests.Remove(request);
			}
			
			// The icon is hidden only once the last pending download has finished.
			if(processingIcon && pendingRequests.Count == 0)
			{
				processingIcon.StartOutroTransition();
			}
		}
		
		if(timeCounter > TEXTURE_REQUEST_DELAY)
		{
			// At most one download starts per frame and per delay interval, and never more than
			// MAX_CONCURRENT_REQUESTS at once; with the value 2, a third URL waits until one
			// finishes.
			if(requestQueue.Count > 0 && pendingRequests.Count < MAX_CONCURRENT_REQUESTS)
			{
				timeCounter = 0.0f;
				
				TextureRequest request = requestQueue.Dequeue();
				
				request.request = new WWW(request.url);
				pendingRequests.Add(request);
				
				// Shown when the pending list goes from empty to one, matching the hide when it
				// drops back to zero.
				if(processingIcon && pendingRequests.Count == 1)
				{
					processingIcon.StartIntroTransition(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the icon when the pages are slid, even if downloads are still pending.
	/// </summary>
	public void OnSlide()
	{
		if(processingIcon)
		{
			processingIcon.StartOutroTransition();
		}
	}
	
	/// <summary>
	/// Callback for GetTimeLeftToReset; the reset text changes only when the query succeeded.
	/// </summary>
	private void OnTimeLeftToReset(bool res, TimeSpan ts)
	{
		if(res && resetText != null)
		{
			resetText.UpdateText(ts);
		}
	}
	
	/// <summary>
	/// Starts the friend and score load for an authenticated user, or shows the invite text
	/// otherwise. The handler is removed before being added so repeated calls leave a single
	/// subscription. The dictionary is replaced before LoadFacebookFriendsData runs, because that
	/// method clears and fills it.
	/// </summary>
	public void LoadLeaderboard()
	{
		retryButton.SetVisible(false);
		
		if(UnityEngine.Social.localUser.authenticated)
		{
			this.SetProcessingText();
			
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded -= LoadFacebookFriendsData;
	        MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded += LoadFacebookFriendsData;
			
			friends = new Dictionary<string, SocialUserFriend>();
			
			bl = SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendLeaderboards();
			LoadFacebookFriendsData();
			LeaderboardManager.Instance.GetTimeLeftToReset(OnTimeLeftToReset);
			loggedIn = true;
		}
		else
		{
			loggedIn = false;
			SetInviteText();
		}
	}
	
	public void OnDebugScoreResult(bool finishOk, string error)
	{
	}
	
	/// <summary>
	/// Subscribes to state changes and to the end of this object's own transition, which calls
	/// SlideToPlayerPage.
	/// </summary>
	protected override void Initialize()
	{
		SolnoLioLeaderboardsAndAchievementsBackEnd.Init();
		
		if(processingIcon)
		{
			processingIcon.StartIntroTransition();
		}
		
		GUI3DPopFrontTransition transitionMenu = gameObject.GetComponent<GUI3DPopFrontTransition>();
		if(transitionMenu)
		{
			transitionMenu.TransitionEndEvent += SlideToPlayerPage;
		}
		
		MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnLeaderboardGUILoad;
		// The screen wakes when its state is entered, after the state change was told.
		OnLeaderboardGUILoad(MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState);
	}
	
	/// <summary>
	/// Unsubscribes only when the friends manager reports it is available.
	/// </summary>
	protected override void Destroy()
	{
		if(MonoBehaviorSingletonCreate<SocialFriendsManager>.IsAvailable())
		{
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.OnFacebookFriendsLoaded -= LoadFacebookFriendsData;
		}
	}
	
	/// <summary>
	/// Stores the page holding the given entry so the next SlideToPlayerPage can move to it.
	/// </summary>
	public void UpdatePlayerPageIndex(LeaderboardScoreData data)
	{
		playerPageIndex = pageSlider.GetItemPageNumber(data);
	}
	
	/// <summary>
	/// The event argument is not read, which lets OnScoresResult call this with null.
	/// </summary>
	public void SlideToPlayerPage(GUI3DOnTransitionEndEvent evt)
	{
		if(playerPageIndex != -1)
		{
			pageSlider.Refresh(true);
			pageSlider.CurrentPage = playerPageIndex;
		}
	}
	
	/// <summary>
	/// Turns the friends manager's list into a score query for up to MAX_FRIENDS ids. It also runs
	/// as the OnFacebookFriendsLoaded handler, so a list that arrives later triggers the query
	/// then. With no friends, it shows the invite text if the manager reports friends as loaded,
	/// else the processing text.
	/// </summary>
	public void LoadFacebookFriendsData()
	{
		if(!loadedData)
		{
			List<SocialUserFriend> gfriends = MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.GetFriends(false, false);
			
			friends.Clear();
			
			foreach(SocialUserFriend sfriend in gfriends)
			{
				friends[sfriend.Id] = sfriend;
			}
			
			if(friends != null && friends.Count > 0)
			{
				List<string> fids = new List<string>();
				int count = 0;
				foreach(SocialUserFriend sfriend in friends.Values)
				{
					// count keeps rising past the limit, so with 45 friends only the first 30 ids
					// are sent.
					if(count++ < MAX_FRIENDS)
					{
						fids.Add(sfriend.Id);	
					}
				}
				
				bl.GetScoresFriends("score", LeaderboardTime.ALL_TIME, fids.ToArray(),
									new SolnoLioCommandResult(OnScoresResult));
			}
			else if(MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.FriendsLoaded)
			{
				SetInviteText();
			}
			else
			{
				SetProcessingText();
			}
		}
		else
		{
			// After data has loaded, only the status text is refreshed, and only when no friends
			// are held.
			if(friends == null || friends.Count == 0)
			{
				if(MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.FriendsLoaded)
				{
					SetInviteText();
				}
				else
				{
					SetProcessingText();
				}
			}
		}
	}
	
	public void OnScoresResult(bool finishOk, string error)
	{
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
		Debug.Log("Scores result: " + finishOk + " - " + error);
		
		if(finishOk)
		{
			List<GameLeaderboard> scores = bl.GetScoreData();
			List<LeaderboardScoreData> lsd = new List<LeaderboardScoreData>();
			
			// If the local player has no row in the answer, these defaults give a score of 0, so
			// the zero-score filter below removes that entry.
			int playerRank = 999;
			int playerScore = 0;
			// Friend rows take the friend's name and 128 picture with the backend rank plus one.
			// The local player's row is only remembered, and any other player is left out.
			foreach(GameLeaderboard ld in scores)
			{
				if(friends.ContainsKey(ld.playerId))
				{
					SocialUserFriend sfriend = friends[ld.playerId];
					string pictureUrl128 = sfriend.Picture128;
					
					lsd.Add(new LeaderboardScoreData(ld.rank+1, ld.score, sfriend.Name,
						pictureUrl128, ld.playerLevel));
				}
				else if(ld.playerId == GamePlayer.PlayerId)
				{
					playerRank = ld.rank;
					playerScore = ld.score;
				}
			}
			
			string pictureUrl = "";
			// The local avatar comes from casting localUser to GPSUser, with "?sz=128" appended to
			// its URL.
			pictureUrl = ((GPSUser)UnityEngine.Social.localUser).avatarUrl;
			pictureUrl = pictureUrl + "?sz=128";
			LeaderboardScoreData localPlayer = new LeaderboardScoreData(playerRank + 1, playerScore, GamePlayer.PlayerName, pictureUrl, PlayerAccount.GameData.Level);
			
			lsd.Add(localPlayer);
			
			List<LeaderboardScoreData> toRemove = new List<LeaderboardScoreData>();
			
			// Zero-score rows are removed in a second pass so lsd is not changed while enumerated.
			foreach(LeaderboardScoreData lbsd in lsd)
			{
				if(lbsd.score == 0)
				{
					toRemove.Add(lbsd);
				}
			}
			
			foreach(LeaderboardScoreData lbsd in toRemove)
			{
				lsd.Remove(lbsd);
			}
			
			// Order comes from LeaderboardScoreData's own comparison. Ranks are then rewritten
			// from 1 in that order, so three remaining rows get ranks 1, 2 and 3 whatever the
			// backend ranks were.
			lsd.Sort();
			
			pageSlider.Clear();
			
			int localRank = 1;
			foreach(LeaderboardScoreData data in lsd)
			{
				data.rank = localRank++;
				if(pageSlider != null)
					pageSlider.AddItem(data);
			}
			
			pageSlider.Refresh();
			SlideToPlayerPage(null);
			
			if(processingIcon)
			{
				processingIcon.StartOutroTransition();
			}
			
			// Marks the load done, which switches LoadFacebookFriendsData to its status-only
			// branch.
			loadedData = true;
			
			// An empty list after filtering shows the invite text instead of an empty slider.
			if(inviteText && lsd.Count > 0)
			{
				inviteText.gameObject.SetActive(false);
			}
			else if(lsd.Count == 0)
			{
				SetInviteText();
			}
			
			retryButton.SetVisible(false);
			
		}
		else
		{
			SetTimeOutText();
		}
	}
	
	/// <summary>
	/// The retry button is shown only in this state; the processing and invite texts hide it.
	/// </summary>
	public void SetTimeOutText()
	{
		inviteText.gameObject.SetActive(true);
		inviteText.Text = "Could not retrieve leaderboards...";
		retryButton.SetVisible(true);
	}
	
	public void SetProcessingText()
	{
		inviteText.gameObject.SetActive(true);
		inviteText.Text = "Processing...";
		retryButton.SetVisible(false);
	}
	
	public void SetInviteText()
	{
		if(inviteText)
		{
			inviteText.gameObject.SetActive(true);
			inviteText.Text = "Invite your friends to join Skiing Fred!";
			retryButton.SetVisible(false);
		}
	}
}
