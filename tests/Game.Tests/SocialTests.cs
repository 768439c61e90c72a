using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>Sign-in, friends and their pictures, the platform SDK start-ups and the local notifications.</summary>
	public class SocialTests : GameTest
	{
		public SocialTests()
		{
			GooglePlusManager.Reset();
		}

		public override void Dispose()
		{
			GooglePlusManager.Reset();
			base.Dispose();
		}

		private static void SignIn(Action<bool> callback)
		{
			Social.localUser.Authenticate(callback);
		}

		[Fact]
		public void StartupSceneStartsThePlatformSdksAndTheGooglePlayUser()
		{
			Load("Startup");

			GPSUser user = Assert.IsType<GPSUser>(Social.localUser);
			Assert.False(user.authenticated);
			// The Startup scene leaves these placeholder IDs set; the test checks them as literal
			// strings.
			Assert.Equal("YOUR_CLIENT_ID.apps.googleusercontent.com", PlayGameServices.clientId);
			Assert.Equal("YOUR_UMENG_APP_KEY", Umeng.Analytics.appKey);
			// Off the NaCl build the Chrome name reader removes itself.
			PlayerLoop.Frame();
			// One frame after loading, no ChromeUserName object is left and its name reader
			// returns an empty string.
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ChromeUserName)));
			Assert.Equal(string.Empty, ChromeUserName.GetUserName());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void SigningInFetchesTheGooglePlusProfile()
		{
			// The profile is filled in before the scene loads and before the sign-in, which copies
			// it onto the GPSUser checked below.
			GooglePlusManager.account.Id = "g-42";
			GooglePlusManager.account.Name = "Ana";
			GooglePlusManager.account.Email = "ana@example.org";
			GooglePlusManager.account.Picture = "http://127.0.0.1/ana.png";
			Load("Startup");

			bool? result = null;
			SignIn(ok => result = ok);

			// result is already set when SignIn returns, so no frames are stepped before checking.
			Assert.True(result);
			GPSUser user = (GPSUser)Social.localUser;
			Assert.True(user.authenticated);
			Assert.Equal("g-42", user.id);
			Assert.Equal("Ana", user.userName);
			Assert.Equal("ana@example.org", user.UserData.Email);
			Assert.Equal("http://127.0.0.1/ana.png", user.avatarUrl);
		}

		[Fact]
		public void AFailedSignInLeavesThePlayerSignedOut()
		{
			// With failLogin set, the sign-in reports false and UserData stays null.
			GooglePlusManager.failLogin = true;
			Load("Startup");

			bool? result = null;
			SignIn(ok => result = ok);

			Assert.False(result);
			Assert.False(Social.localUser.authenticated);
			Assert.Null(((GPSUser)Social.localUser).UserData);
		}

		[Fact]
		public void TheSignInDemoGreetsTheUserOrSaysItFailed()
		{
			Load("Startup");
			Load("SocialDemo");

			GameObject sign = GameObject.Find("UserLoginSign");
			// The same greeting is shown two ways: the TextMesh puts the name on its own line, and
			// the GUIText uses a different phrase.
			Assert.Equal("Welcome back:\nPlayer", sign.GetComponent<TextMesh>().text);
			Assert.Equal("We meet again, Player", sign.GetComponent<GUIText>().text);

			// Logging out first means the reloaded demo finds no signed-in user and shows the
			// failure text.
			GooglePlusManager.Logout();
			GooglePlusManager.failLogin = true;
			Load("SocialDemo");

			sign = GameObject.Find("UserLoginSign");
			Assert.Equal("Authentication failed!", sign.GetComponent<TextMesh>().text);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void FriendsLoadOnceSignedInWithTheirPictureAt128()
		{
			GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f1", Name = "Zoe", Picture = "http://127.0.0.1/zoe.png" });
			// f2 has no picture, which shows below how Picture128 and the filtered list treat a
			// friend without one.
			GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f2", Name = "Bob" });
			GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f3", Name = "Al", Picture = "http://127.0.0.1/al.png" });
			Load("Startup");

			// Not signed in yet: the first request fails and nothing is loaded.
			SocialFriendsManager friends = MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance;
			Assert.False(friends.FriendsLoaded);
			Assert.Null(friends.GetFriend("f1"));

			int loadedEvents = 0;
			friends.OnFacebookFriendsLoaded += () => loadedEvents++;
			// A null callback is accepted here, since only the side effect of signing in is
			// needed.
			SignIn(null);
			// Once signed in, one request loads the friends and fires OnFacebookFriendsLoaded
			// exactly once.
			friends.RequestFriends();

			Assert.True(friends.FriendsLoaded);
			Assert.Equal(1, loadedEvents);
			Assert.Equal("Zoe", friends.GetFriend("f1").Name);
			// Picture128 is the picture URL with "?sz=128" appended, so ".../zoe.png" becomes
			// ".../zoe.png?sz=128".
			Assert.Equal("http://127.0.0.1/zoe.png?sz=128", friends.GetFriend("f1").Picture128);
			Assert.True(string.IsNullOrEmpty(friends.GetFriend("f2").Picture128));
			// With both flags false, the friends come back in the order they were added.
			Assert.Equal(new[] { "Zoe", "Bob", "Al" }, friends.GetFriends(false, false).Select(f => f.Name));
			// With both flags set, the result is Al, Zoe: Bob, who has no picture, is left out and
			// the others come in name order.
			Assert.Equal(new[] { "Al", "Zoe" }, friends.GetFriends(true, true).Select(f => f.Name));
		}

		/// <summary>A picture host on 127.0.0.1: answers a PNG header of the size in the path (/w/h/...), or 404 for /missing/....</summary>
		private sealed class PictureHost : IDisposable
		{
			private readonly HttpListener listener = new HttpListener();
			public readonly string Url;
			public int Hits;

			public PictureHost()
			{
				// Ports are tried upward from 18500. Start throws HttpListenerException on a port
				// already in use, and the loop moves to the next one.
				for (int port = 18500; ; port++)
				{
					try
					{
						listener.Prefixes.Clear();
						listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
						listener.Start();
						Url = "http://127.0.0.1:" + port + "/";
						break;
					}
					catch (HttpListenerException) { }
				}
				// Serve runs on a thread-pool task and is not awaited. It stops once Dispose stops
				// the listener.
				Task.Run(Serve);
			}

			private async Task Serve()
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					// After the listener stops, GetContextAsync throws, and the catch ends the
					// loop.
					try { ctx = await listener.GetContextAsync(); } catch { return; }
					// Hits is updated on the server thread and read by the test thread, so it uses
					// Interlocked. It counts every request, including 404s.
					Interlocked.Increment(ref Hits);
					// A path such as "/128/96/zoe.png" splits into "128", "96" and "zoe.png". The
					// query string is not part of AbsolutePath, so "?sz=128" is ignored.
					string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
					if (parts[0] == "missing")
					{
						ctx.Response.StatusCode = 404;
						ctx.Response.Close();
						continue;
					}
					// 24 bytes is enough for the header: the 8-byte PNG signature, the IHDR chunk
					// length 13 and its type, then width at offset 16 and height at offset 20.
					byte[] png = new byte[24];
					byte[] magic = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
					magic.CopyTo(png, 0);
					// PNG stores integers big-endian, so HostToNetworkOrder is applied first; a
					// width of 128 is written as 00 00 00 80.
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(int.Parse(parts[0]))).CopyTo(png, 16);
					BitConverter.GetBytes(IPAddress.HostToNetworkOrder(int.Parse(parts[1]))).CopyTo(png, 20);
					ctx.Response.ContentType = "image/png";
					ctx.Response.OutputStream.Write(png, 0, png.Length);
					ctx.Response.Close();
				}
			}

			public void Dispose()
			{
				// Stopping the listener makes the pending GetContextAsync in Serve fail, which
				// ends the serving task.
				listener.Stop();
			}
		}

		/// <summary>Runs frames until the condition holds (the downloads run in the background), at most a few seconds.</summary>
		private static void FramesUntil(Func<bool> condition)
		{
			// Gives up after 10 seconds without failing; callers assert the condition themselves
			// afterwards.
			DateTime giveUp = DateTime.Now.AddSeconds(10);
			while (!condition() && DateTime.Now < giveUp)
			{
				PlayerLoop.Frame();
				// Yielding lets the listener and download threads run between frames.
				Thread.Yield();
			}
		}

		[Fact]
		public void AFriendsPictureIsDownloadedIntoTheCache()
		{
			using (PictureHost host = new PictureHost())
			{
				// The path asks the host for a 128 by 96 picture.
				GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f1", Name = "Zoe", Picture = host.Url + "128/96/zoe.png" });
				Load("Startup");
				SignIn(null);
				// The loader is given the Picture128 URL, so the cache is keyed by the URL with
				// "?sz=128".
				string url = MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.GetFriend("f1").Picture128;
				SocialTextureLoader loader = new GameObject("Pictures").AddComponent<SocialTextureLoader>();
				int finished = 0;
				loader.OnRequestsFinishedEvent += () => finished++;

				loader.AddRequest(url);
				FramesUntil(() => SocialTextureCacheManager.ContainsTexture(url));

				Assert.True(SocialTextureCacheManager.ContainsTexture(url));
				Assert.Equal(128, SocialTextureCacheManager.GetTexture(url).width);
				Assert.Equal(96, SocialTextureCacheManager.GetTexture(url).height);
				// The finished event fires once after the only pending request completes.
				Assert.Equal(1, finished);
				// A cached picture is not asked for again.
				loader.AddRequest(url);
				PlayerLoop.Frames(10);
				// One hit in total shows the second request was served from the cache without a
				// download.
				Assert.Equal(1, host.Hits);
			}
		}

		[Fact]
		public void AFailedPictureDownloadIsRetriedAndNotCached()
		{
			using (PictureHost host = new PictureHost())
			{
				// The "missing" path makes the host answer 404.
				string url = host.Url + "missing/zoe.png";
				SocialTextureLoader loader = new GameObject("Pictures").AddComponent<SocialTextureLoader>();

				loader.AddRequest(url);
				// A second hit on the host can only come from the loader retrying after the 404.
				FramesUntil(() => host.Hits >= 2);

				Assert.True(host.Hits >= 2);
				Assert.False(SocialTextureCacheManager.ContainsTexture(url));
				Assert.Empty(PlayerLoop.Errors);
			}
		}

		/// <summary>A friend widget as the versus screens hold it: a name text, a face with its no-picture texture, and its picture loader.</summary>
		private static SocialFriendDataLoader FriendWidget(Texture2D nopic)
		{
			GameObject widget = new GameObject("FriendWidget");
			// Components added to an inactive object do not wake until it is activated. So the
			// loader's fields are all wired before its Awake and OnEnable run at SetActive(true).
			widget.SetActive(false);
			SocialFriendDataLoader loader = widget.AddComponent<SocialFriendDataLoader>();
			loader.requestDispatcher = widget.AddComponent<SocialTextureLoader>();
			GameObject name = new GameObject("Name");
			name.transform.parent = widget.transform;
			name.AddComponent<TextMesh>();
			loader.username = name.AddComponent<GUI3DText>();
			GameObject face = new GameObject("Face");
			face.transform.parent = widget.transform;
			loader.friendImage = face.AddComponent<GUI3DObject>();
			// nopic is the face's starting texture, and the test checks against it to see when a
			// download replaces it.
			loader.friendImage.ImageMaterial = new Material(Shader.Find("Unlit")) { mainTexture = nopic };
			widget.SetActive(true);
			return loader;
		}

		[Fact]
		public void TheFriendWidgetShowsTheFriendOnceTheFriendsArriveAndThePlayersOwnPicture()
		{
			using (PictureHost host = new PictureHost())
			{
				GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f1", Name = "Christopher", Picture = host.Url + "64/48/chris.png" });
				Load("Startup");
				// Asked for before the sign-in, the friends are not there yet.
				Assert.False(MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.FriendsLoaded);
				SignIn(null);
				Texture2D nopic = new Texture2D(2, 2);
				SocialFriendDataLoader widget = FriendWidget(nopic);
				// One frame lets the new widget run its start-up before a friend is loaded.
				PlayerLoop.Frame();
				Material face = widget.friendImage.ImageMaterial;

				widget.LoadFriend("f1");

				// The 11-character name "Christopher" is cut to its first 10 characters plus
				// "...".
				Assert.Equal("Christophe...", widget.username.GetComponent<TextMesh>().text);
				// The name appears at once, but the face keeps the placeholder until the download
				// finishes.
				Assert.Same(nopic, face.mainTexture);
				FramesUntil(() => face.mainTexture != nopic);
				Assert.Equal(64, face.mainTexture.width);
				Assert.Equal(48, face.mainTexture.height);

				GamePlayer.PlayerName = "Ana";
				GamePlayer.PlayerPicture = host.Url + "32/32/ana.png";
				// LoadPlayer takes the name and picture from GamePlayer instead of the friends
				// list.
				widget.LoadPlayer();

				Assert.Equal("Ana", widget.username.GetComponent<TextMesh>().text);
				FramesUntil(() => face.mainTexture.width == 32);
				Assert.Equal(32, face.mainTexture.height);
				Assert.Empty(PlayerLoop.Errors);
			}
		}

		[Fact]
		public void TheGameCenterCheckboxKeepsTheChoiceAndSignsIn()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoSettings", false);
			PlayerLoop.Frames(40);
			GUI3DCheckbox box = GameObject.Find("GameCenterCheckbox").GetComponent<GUI3DCheckbox>();
			Vector3 place = box.RealPosition();
			// A tap is a press on one frame and a release on the next, at the checkbox's screen
			// position.
			Action tap = () =>
			{
				Input.SetMouse(place, 0, true);
				PlayerLoop.Frame();
				Input.SetMouse(place, 0, false);
				PlayerLoop.Frame();
			};
			Assert.True(box.Checked);

			// Turned off, it is kept off and nothing signs in.
			tap();
			Assert.False(box.Checked);
			Assert.False(ConfigParams.Instance.useGameCenter);
			// The default of 1 means a 0 can only come from a stored value; the later check uses a
			// default of 0 for the same reason.
			Assert.Equal(0, PlayerPrefs.GetInt("UseGameCenter", 1));
			Assert.False(Social.localUser.authenticated);

			tap();
			Assert.True(box.Checked);
			Assert.True(ConfigParams.Instance.useGameCenter);
			Assert.Equal(1, PlayerPrefs.GetInt("UseGameCenter", 0));
			Assert.True(Social.localUser.authenticated);
			Assert.Empty(PlayerLoop.Errors);
		}

		private static List<LocalNotification> Scheduled(string body)
		{
			return NotificationServices.scheduledLocalNotifications.Where(n => n.alertBody == body).ToList();
		}

		[Fact]
		public void TheDailyRewardReminderIsScheduledOnceOnTheThirdDay()
		{
			const string text = "Your daily reward is almost expired! Come and get your free skullies!";
			Load("Startup");
			ConfigParams.Instance.ConsecutiveDays = 2;
			DailyRewardNotification.VerifyDailyRewardNotification();
			// At two consecutive days nothing is scheduled.
			Assert.Empty(Scheduled(text));

			ConfigParams.Instance.ConsecutiveDays = 3;
			DailyRewardNotification.VerifyDailyRewardNotification();
			// Calling twice still leaves a single reminder, so a repeat call does not schedule it
			// again.
			DailyRewardNotification.VerifyDailyRewardNotification();

			LocalNotification reminder = Assert.Single(Scheduled(text));
			// The reminder fires on the following day.
			Assert.Equal(DateTime.Today.AddDays(1), reminder.fireDate.Date);
		}

		[Fact]
		public void TheNextChallengeAndTheChallengeRewardAreAnnouncedWhenTheyCome()
		{
			const string challenge = "There's a new Mob Challenge available!";
			const string reward = "Come back and collect your Challenge Reward!";
			// The next challenge is five hours ahead, stored as the int that ConvertToInt32 gives.
			StartupInfoManager.StartupInfo = new StartupInfo(new Hashtable { { "nextMobDate", DateUtil.ConvertToInt32(DateTime.UtcNow.AddHours(5)) } });
			// Started a day ago and lasting three days, the challenge ends about two days from
			// now, which is where the prize reminder is expected.
			StartupInfoManager.StartupInfo.mobCurrent = new BeldeToData
			{
				StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-1)),
				ChallengeDurationInDays = 3
			};
			try
			{
				BeldeToNotification.VerifiyBeldeToChallengeNotification();
				// Verifying twice checks that the challenge announcement is not scheduled twice.
				BeldeToNotification.VerifiyBeldeToChallengeNotification();
				BeldeToPrizeNotification.VerifiyBeldeToChallengePrizeNotification();

				LocalNotification next = Assert.Single(Scheduled(challenge));
				Assert.InRange((next.fireDate - DateTime.Now).TotalHours, 4.9, 5.1);
				LocalNotification prize = Assert.Single(Scheduled(reward));
				Assert.InRange((prize.fireDate - DateTime.Now).TotalDays, 1.9, 2.1);

				// A challenge date already past is only warned about; an ended challenge has nothing to announce.
				StartupInfoManager.StartupInfo.nextMobDate = DateTime.UtcNow.AddHours(-1);
				StartupInfoManager.StartupInfo.mobCurrent.ChallengeDurationInDays = 0;
				BeldeToNotification.VerifiyBeldeToChallengeNotification();
				BeldeToPrizeNotification.VerifiyBeldeToChallengePrizeNotification();
				Assert.Empty(Scheduled(challenge));
				Assert.Empty(Scheduled(reward));
				// The past date leaves only this line in the debug log.
				Assert.Contains(Debug.Lines, l => l.Contains("is minor than now"));
			}
			finally
			{
				// StartupInfo is static, so it is cleared even when an assertion fails, keeping it
				// from other tests.
				StartupInfoManager.StartupInfo = null;
			}
		}

		[Fact]
		public void EngagementPhrasesAreScheduledFromTheThirdToTheSixthDayAndMovedOn()
		{
			EngagementPhrasesNotification.VerifyEngagementPhrasesNotification();
			// Run twice, the result still holds four notifications, one for each day from three to
			// six, each with its own text.
			EngagementPhrasesNotification.VerifyEngagementPhrasesNotification();

			LocalNotification[] scheduled = NotificationServices.scheduledLocalNotifications;
			Assert.Equal(new[] { 3, 4, 5, 6 }, scheduled.Select(n => (int)Math.Round((n.fireDate - DateTime.Now).TotalDays)).OrderBy(d => d));
			Assert.Equal(4, scheduled.Select(n => n.alertBody).Distinct().Count());
		}

		/// <summary>From Startup to the main menu, past its incentives.</summary>
		private static void ToMainMenu()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			// Past Startup's first frames, any incentives popup is declined so the main menu is
			// reachable.
			DeclineIncentives();
		}

		/// <summary>Shows a popup of the menu and taps its Yes button.</summary>
		private static void SayYes(string popup)
		{
			GUI3DPopupManager.Instance.ShowPopup(popup);
			PlayerLoop.Frames(20);
			// The popup needs frames to appear before its OK button has a screen position.
			Vector3 place = GUI3DPopupManager.Instance.CurrentPopup.OkButton.RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(30);
		}

		[Fact]
		public void TheSocialLoginPopupSignsInSyncsTheSaveAndReloadsTheMenu()
		{
			ToMainMenu();
			GUI3DManager menu = MonoBehaviorSingleton<GUI3DManager>.Instance;

			SayYes("SocialLogin");

			Assert.True(Social.localUser.authenticated);
			Assert.Equal(Loader.GetMainMenuLevelName(), Application.loadedLevelName);
			// A different GUI3DManager instance shows the main menu scene was loaded again.
			Assert.NotSame(menu, MonoBehaviorSingleton<GUI3DManager>.Instance);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheGooglePlusProfileSetsThePlayersNameAndId()
		{
			GooglePlusManager.account.Id = "g-42";
			GooglePlusManager.account.Name = "Ana";
			Load("Startup");

			// Login is called before RetrieveUserInfo, and both take null callbacks.
			SolnoLioGP.Instance.Login(null, null);
			SolnoLioGP.Instance.RetrieveUserInfo(null, null);

			Assert.Equal("Ana", GamePlayer.PlayerName);
			Assert.Equal("g-42", GamePlayer.PlayerId);
			Assert.Equal("g-42", SolnoLioGP.Instance.GooglePlusId);
			Assert.Equal(1, PlayerPrefs.GetInt("SocialUserDataAvailable", 0));
		}

		[Fact]
		public void TheEnableCloudPromptTurnsTheCloudOnAndSignsIn()
		{
			ToMainMenu();
			EnableCloudEvaluator evaluator = new EnableCloudEvaluator(1);
			Incentive incentive = new Incentive("EnableCloudIncentive", null, 5, 0, 0, 1, "EnableCloud", "", "", 1, false, evaluator);
			// Before the cloud is on, the evaluator returns 5. After Yes, it returns -1.
			Assert.Equal(5, evaluator.Evaluate(incentive));

			SayYes("EnableCloud");

			Assert.True(ConfigParams.Instance.useCloud);
			Assert.True(Social.localUser.authenticated);
			Assert.Equal(-1, evaluator.Evaluate(incentive));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheCloudCheckboxTurnsTheCloudOnAndSignsIn()
		{
			ToMainMenu();
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoSettings", false);
			PlayerLoop.Frames(40);
			// The cloud checkbox starts unchecked, unlike the Game Center one.
			GUI3DCheckbox box = GameObject.Find("ICloudCheckbox").GetComponent<GUI3DCheckbox>();
			Assert.False(box.Checked);

			Vector3 place = box.RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frame();

			Assert.True(box.Checked);
			Assert.True(ConfigParams.Instance.useCloud);
			Assert.Equal(1, PlayerPrefs.GetInt("UseCloud", 0));
			Assert.True(Social.localUser.authenticated);
		}

		[Fact]
		public void StartupSchedulesNextSaturdaysOfferAndLosingFocusTheDailyReward()
		{
			// This class holds no server, so the test starts its own on a free port and stops it
			// in finally.
			Server.GameServer server = new Server.GameServer();
			server.Start(0);
			try
			{
				DateTime saturday = DateUtil.GetNextDateOfDayOfWeek(DateTime.Now, DayOfWeek.Saturday);
				server.AddOffer(saturday, 2, 30, 4207);
				Host.Scenes.ServerAddress = server.Url;
				Load("Startup");
				// The offer is fetched in the background, so frames run until its notification
				// appears.
				FramesUntil(() => NotificationServices.scheduledLocalNotifications.Any(n => n.userInfo.Contains("DailyOffer")));

				LocalNotification offer = NotificationServices.scheduledLocalNotifications.Single(n => n.userInfo.Contains("DailyOffer"));
				// The offer notification fires at 10:00 on next Saturday.
				Assert.Equal(saturday.Date.AddHours(10), offer.fireDate);
				Assert.Contains("30%", offer.alertBody);

				ConfigParams.Instance.ConsecutiveDays = 3;
				// Broadcasting OnApplicationPause(true) stands in for the app losing focus, which
				// schedules the daily reward reminder at three days.
				PlayerLoop.Broadcast("OnApplicationPause", true);
				Assert.Single(Scheduled("Your daily reward is almost expired! Come and get your free skullies!"));
			}
			finally
			{
				// The static server address is reset before the server stops, so other tests do
				// not use it.
				Host.Scenes.ServerAddress = null;
				server.Stop();
			}
		}

		[Fact]
		public void AfterARunTheInGameIncentivesOfferTheGiftBag()
		{
			// A player who has played before: the run starts on the main track (no introduction).
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			// SessionStarted comes before the jump to the result screen.
			MonoBehaviorSingleton<MissionsManager>.Instance.SessionStarted();
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoResult");
			PlayerLoop.Frames(30);

			// The result screen: a tap snaps the counters, the next goes on.
			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			Input.PressButton("Fire1");
			PlayerLoop.Frames(30);

			// After the result screen, the menu moves to Incentives and offers the gift bag popup.
			Assert.Equal("Incentives", MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState);
			Assert.Equal("SpecialGift2Popup", GUI3DPopupManager.Instance.CurrentPopup.name);
		}
	}
}
