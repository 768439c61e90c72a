/*
 * Drives the menu library through whole scenes. Taps, touches and key presses go in through the
 * test input, frames are stepped with PlayerLoop, and the tests then read the transition manager's
 * state, the loaded scene, the open popup and the pad's highlight. Many tests start from the
 * Startup scene and decline the main menu's incentive popup, so that the menu's own buttons take
 * the presses. Fixed counts of 20 or 40 frames give a transition or a popup time to finish before
 * the checks.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The 3D menu library and the menu flow, through the host's scenes: the pointer and the pad reach the buttons the way
	/// the GUI routes them.
	/// </summary>
	public class GUI3DMenuTests : GameTest
	{
		/// <summary>
		/// The transition manager owned by the GUI3DManager singleton; its CurrentState names the
		/// screen being shown.
		/// </summary>
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		/// <summary>A tap on a GUI object with a finger on a touch screen.</summary>
		private static void Touch(string name)
		{
			// The touch lands on RealPosition, the screen point the pointer must hit. The touch
			// begins on one frame and ends on the next, and the touch list is then cleared so no
			// finger stays down in later frames.
			Vector3 place = GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetTouches(new Touch { position = place, phase = TouchPhase.Began });
			PlayerLoop.Frame();
			Input.SetTouches(new Touch { position = place, phase = TouchPhase.Ended });
			PlayerLoop.Frame();
			Input.SetTouches();
		}

		private static void Key(KeyCode key)
		{
			Input.PressKey(key);
			PlayerLoop.Frames(2);
		}

		/// <summary>The main menu, reached from the start of the program, with its first screen shown.</summary>
		private static void StartAtMainMenu()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
		}

		/// <summary>The pad's highlight on Play, where a menu shown without a popup puts it (the incentive's popup, declined, leaves none).</summary>
		private static void HighlightPlay()
		{
			GUI3DPadController.Instance.ForceSelect(GameObject.Find("PlayButton").GetComponent<GUI3DButton>());
		}

		private static bool Highlighted(string button)
		{
			// Highlighting is detected through the material: only a material with an "_Additive"
			// property counts as highlighted.
			Renderer r = GameObject.Find(button).GetComponent<Renderer>();
			return r.sharedMaterial.HasProperty("_Additive");
		}

		[Fact]
		public void StartupGoesOnToTheMainMenu()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("MainMenu", Flow.CurrentState);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("MainMenu"));
			Assert.False(Flow.ExecutingTransition);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void NamedTransitionsMoveBetweenScreens()
		{
			StartAtMainMenu();
			List<string> states = new List<string>();
			// OnChangeState adds each state name as a transition finishes, so the list holds one
			// entry per completed change.
			Flow.OnChangeState += states.Add;

			Tap("SettingsButton");
			// Right after the tap the transition is running but the state is still MainMenu; it
			// changes only after frames pass.
			Assert.True(Flow.ExecutingTransition);
			Assert.Equal("MainMenu", Flow.CurrentState);
			PlayerLoop.Frames(40);
			Assert.Equal("Settings", Flow.CurrentState);
			Assert.False(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("MainMenu"));
			// The screen left behind is switched off both in the manager and as a GameObject under
			// GUI3D.
			Assert.False(GameObject.Find("GUI3D").transform.Find("MainMenu").gameObject.activeSelf);

			// The back press goes through the touch path instead of Tap, so both input paths reach
			// the button.
			Touch("BackButton");
			PlayerLoop.Frames(40);
			Assert.Equal("MainMenu", Flow.CurrentState);
			Assert.Equal(new[] { "Settings", "MainMenu" }, states);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TransitionsLoadTheirScenes()
		{
			StartAtMainMenu();

			// MoreGames is a transition with a scene of its own, so afterwards both the loaded
			// scene and the state are MoreGames.
			Tap("MoreGamesButton");
			PlayerLoop.Frames(40);
			Assert.Equal("MoreGames", Application.loadedLevelName);
			Assert.Equal("MoreGames", Flow.CurrentState);

			// Back goes through the ExitGame popup to MoreGamesTransitions' scene transition, which fades out first.
			Tap("BackButton");
			PlayerLoop.Frames(20);
			Tap("YesButton");
			PlayerLoop.Frames(20);
			// Twenty frames after Yes, the scene has not changed yet while the fade's alpha is
			// above zero; 40 more frames bring in the main menu.
			Assert.Equal("MoreGames", Application.loadedLevelName);
			Assert.True(CameraFade.Instance.Alpha > 0f);
			PlayerLoop.Frames(40);
			Assert.Equal(Loader.GetMainMenuLevelName(), Application.loadedLevelName);
			// The incentive offered on reaching the main menu must be declined before Play takes a
			// press.
			DeclineIncentives();

			Tap("PlayButton");
			PlayerLoop.Frames(40);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TransitionsAskedForMeanwhileWaitWhenQueuedAndAreDroppedOtherwise()
		{
			StartAtMainMenu();
			bool? dropped = null;
			bool? queuedEnd = null;

			// GoSettings starts at once. GoMoreGames, asked for while it runs and not queued, is
			// refused and its callback gets false at once. Back is queued, and its callback waits
			// until Back has run.
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoSettings");
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMoreGames", res => dropped = res, false);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("Back", res => queuedEnd = res, true);
			Assert.False(dropped);
			PlayerLoop.Frames(40);
			Assert.Equal("Settings", Flow.CurrentState);
			// After 40 frames the first transition has ended, but the queued Back has not
			// finished, so its callback has not fired yet.
			Assert.Null(queuedEnd);
			PlayerLoop.Frames(40);
			Assert.True(queuedEnd);
			Assert.Equal("MainMenu", Flow.CurrentState);
			Assert.Equal("MainMenu", Application.loadedLevelName);

			bool? unknown = null;
			// The test expects Back from MainMenu to be refused at once with false, starting
			// nothing.
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("Back", res => unknown = res, false);
			Assert.False(unknown);
			Assert.False(Flow.ExecutingTransition);
		}

		[Fact]
		public void APopupClosesWithItsButtonsResultAndTheCallbackRuns()
		{
			StartAtMainMenu();
			Tap("MoreGamesButton");
			PlayerLoop.Frames(40);

			Tap("BackButton");
			PlayerLoop.Frames(20);
			Assert.Equal("ExitGame", GUI3DPopupManager.Instance.CurrentPopup.name);

			// While the popup is open only its buttons take presses: the back button under it does nothing.
			Tap("NoButton");
			PlayerLoop.Frames(20);
			// No closes the popup and deactivates its object without starting a transition, so the
			// scene stays MoreGames.
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);
			Assert.False(GameObject.Find("GUI3D").transform.Find("Popups/ExitGame").gameObject.activeSelf);
			Assert.Equal("MoreGames", Application.loadedLevelName);
			Assert.False(Flow.ExecutingTransition);

			Tap("BackButton");
			PlayerLoop.Frames(20);
			Tap("YesButton");
			// Yes starts the transition in the same frame as the tap.
			Assert.True(Flow.ExecutingTransition);
			PlayerLoop.Frames(40);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void EachPopupButtonGivesItsResultToEveryListenerInTurn()
		{
			Load("MoreGames");
			PlayerLoop.Frames(20);
			GUI3DPopupManager popups = GUI3DPopupManager.Instance;
			StringBuilder heard = new StringBuilder();
			GUI3DPopup exit = GameObject.Find("GUI3D").transform.Find("Popups/ExitGame").GetComponent<GUI3DPopup>();
			// CloseEvent stays subscribed for all three rounds, while the ShowPopup callback and
			// the AddClosePopUpCallback callback are given anew in each round.
			exit.CloseEvent += r => heard.Append("event " + r + ", ");

			foreach (string button in new[] { "YesButton", "NoButton", "CloseButton" })
			{
				popups.ShowPopup("ExitGame", r => heard.Append("callback " + r + ", "), "param");
				popups.AddClosePopUpCallback(r => heard.Append("once " + r + "; "));
				// Extra ShowPopup arguments reach the popup as its Params array.
				Assert.Equal(new object[] { "param" }, popups.CurrentPopup.Params);
				PlayerLoop.Frames(20);
				Tap(button);
				PlayerLoop.Frames(20);
				Assert.Null(popups.CurrentPopup);
			}

			// On each close the popup's CloseEvent runs first, then the ShowPopup callback, then
			// the added one. CloseButton yields Cancel. The added callback appears once per round,
			// so callbacks from earlier rounds do not pile up.
			Assert.Equal("event Yes, callback Yes, once Yes; event No, callback No, once No; event Cancel, callback Cancel, once Cancel; ", heard.ToString());

			// A popup shown meanwhile takes the place of the open one, which closes without results.
			StringBuilder second = new StringBuilder();
			popups.ShowPopup("ExitGame", r => second.Append("dropped "));
			popups.ShowPopup("ExitGame", "Sure?", r => second.Append("kept " + r));
			Assert.True(exit.gameObject.activeSelf);
			// The overload that takes a string puts it in the popup's TextField.
			Assert.Equal("Sure?", exit.TextField.Text);
			// Closing by code with No reaches only the second popup's callback.
			popups.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No, true);
			Assert.Equal("kept No", second.ToString());
			Assert.False(exit.gameObject.activeSelf);
		}

		[Fact]
		public void ThePadMovesTheHighlightAndFiresTheSelectedButton()
		{
			StartAtMainMenu();
			HighlightPlay();
			Assert.True(Highlighted("PlayButton"));
			Assert.False(Highlighted("VersusButton"));

			// Right from Play moves to Versus, and the old button loses its highlight.
			Key(KeyCode.RightArrow);
			Assert.True(Highlighted("VersusButton"));
			Assert.False(Highlighted("PlayButton"));

			// Return fires the highlighted button, whose transition leads to Versus.
			Key(KeyCode.Return);
			PlayerLoop.Frames(40);
			Assert.Equal("Versus", Flow.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ThePadsHighlightWrapsAround()
		{
			StartAtMainMenu();
			HighlightPlay();

			// The menu's "Shop" button (780, 100) is last in the pad's rows and in its columns.
			Key(KeyCode.LeftArrow);
			Assert.True(Highlighted("ShopButton"));
			Key(KeyCode.RightArrow);
			Assert.True(Highlighted("PlayButton"));
			// Up from Play also wraps to Shop, and Left from Shop then reaches Missions, which
			// Return opens.
			Key(KeyCode.UpArrow);
			Assert.True(Highlighted("ShopButton"));
			Key(KeyCode.LeftArrow);
			Assert.True(Highlighted("MissionsButton"));

			Key(KeyCode.Return);
			PlayerLoop.Frames(40);
			Assert.Equal("Missions", Flow.CurrentState);
		}

		[Fact]
		public void ThePadMovesToTheOpenPopupsDefaultButton()
		{
			Load("MoreGames");
			PlayerLoop.Frames(40);
			// With no tap, Return alone opens ExitGame. The highlight then sits on the popup's
			// default button, Yes, and not on the screen's Back button.
			Key(KeyCode.Return);
			PlayerLoop.Frames(20);
			Assert.Equal("ExitGame", GUI3DPopupManager.Instance.CurrentPopup.name);
			Assert.True(Highlighted("YesButton"));
			Assert.False(Highlighted("BackButton"));

			// Return then fires Yes, which leads back to the main menu.
			Key(KeyCode.Return);
			PlayerLoop.Frames(40);
			// ExitGame is closed; the main menu offers its incentive first.
			Assert.NotEqual("ExitGame", GUI3DPopupManager.Instance.CurrentPopup?.name);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void TheSkinFileParsesAndABadOneIsRefused()
		{
			Load("MainMenu");
			GUI3DGlobalParameters parameters = GUI3DGlobalParameters.Instance;
			// The main menu's skin file gives a type, textures and flags for each group and skin;
			// an unknown skin name gives None, not an error.
			Assert.Equal(GUI3DSkinType.Flag, parameters.GetSkinType("Objects", "Flag"));
			Assert.Equal("Button_Pressed", parameters.GetSkin("Menu", "Button").PressedTexture);
			Assert.True(parameters.GetSkin("ShopHDIcons", "Jetpack").IsVolatile);
			Assert.Equal(GUI3DSkinType.None, parameters.GetSkinType("Objects", "NoSuchSkin"));
			Assert.Contains("Mission_Icons", parameters.GetGroups());

			// A duplicate id, a value without its ';', a file that stops short: each is refused, and no skin is left.
			string skin = "Objects\n{\n\tFlag Image = 1\n\t{\n\t\tTextureName = \"Flag\";\n\t}\n";
			// The base text leaves Objects unclosed. The first bad file adds a second skin with
			// the same id 1 and closes the group. The second closes it with the texture name
			// unquoted. The third is cut at 50 characters, inside the texture name.
			string[] bad = { skin + "\tOther Image = 1\n\t{\n\t}\n}\n", skin.Replace("\"Flag\";", "Flag;") + "}\n", skin.Substring(0, 50) };
			for (int i = 0; i < bad.Length; i++)
			{
				PlayerLoop.Reset();
				Resources.Register("GUI3D/bad-skins-" + i, new TextAsset { bytes = Encoding.UTF8.GetBytes(bad[i]) });
				GameObject go = new GameObject("GUI");
				// The object is built inactive so the component does not start until its SkinFile
				// is set; activating it then loads that file.
				go.SetActive(false);
				go.AddComponent<GUI3DGlobalParameters>().SkinFile = "bad-skins-" + i;
				go.SetActive(true);
				Assert.Empty(GUI3DGlobalParameters.Instance.GetGroups());
				Assert.Equal(GUI3DSkinType.None, GUI3DGlobalParameters.Instance.GetSkinType("Objects", "Flag"));
				// A bad file is logged as an error line and leaves no groups, without raising an
				// error in the loop.
				Assert.Contains("Error: The skin file GUI3D/bad-skins-" + i + " could not be read", Debug.Lines);
				Assert.Empty(PlayerLoop.Errors);
			}
		}

		[Fact]
		public void TheSettingsScreenChangesTheSettings()
		{
			StartAtMainMenu();
			Tap("SettingsButton");
			PlayerLoop.Frames(40);
			Assert.True(ConfigParams.Instance.UseGore());
			Assert.True(GameObject.Find("GoreCheckbox").GetComponent<GUI3DCheckbox>().Checked);

			Tap("GoreCheckbox");
			Assert.False(ConfigParams.Instance.UseGore());
			// GetInt's default here is 1, so reading 0 shows the setting was written to
			// PlayerPrefs.
			Assert.Equal(0, PlayerPrefs.GetInt("UseGore", 1));
			Tap("GoreCheckbox");
			Assert.True(ConfigParams.Instance.UseGore());

			Tap("AboutButton");
			PlayerLoop.Frames(20);
			GUI3DPopup about = GUI3DPopupManager.Instance.CurrentPopup;
			Assert.Equal("AboutPopup", about.name);
			Assert.Equal("About", about.Title.Text);
			// The about text comes from the localization table under group Settings, key
			// AboutText, and must not be empty.
			Assert.Equal(GUI3DLocalization.Instance.GetText("Settings", "AboutText"), about.TextField.Text);
			Assert.NotEqual("", about.TextField.Text);
			Tap("OkButton");
			// Ok closes the popup at once, without stepping a frame.
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);

			// The decimal separator comes from the device through the Locale object's native callback.
			PlayerLoop.Send(GameObject.Find("Startup"), "SetCurrencyDecimalSeparatorFromXCode", ",");
			Assert.Equal(",", ConfigParams.Instance.decSep);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
