/*
 * Adds the friends leaderboard to the main menu: a "Leaderboard" state with transitions to and
 * from the menu state, a menu button that fires "GoLeaderboard", and a screen whose LeaderboardGUI
 * is wired to the parts built here. The row prefab is registered under RowPrefab before the
 * slider's pool loads it by that key. Both page buttons are handed the same slider, so their taps
 * turn its pages.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The main menu's friends leaderboard: the "Leaderboard" state (LeaderboardGUI loads the board on entering it), a page
	/// slider of one row a friend (5 a page) with its page buttons, the reset countdown, the processing icon, the retry
	/// button and the invite text.
	/// </summary>
	public static class LeaderboardScreen
	{
		/// <summary>
		/// The key used both to register the row prefab and to load it into the slider's pool.
		/// </summary>
		public const string RowPrefab = "Leaderboard/Row";

		public static void AddMainMenu(GameObject root, GameObject menu)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Leaderboard", "Leaderboard"));
			flow.Transitions.Add(MenuScenes.Move(Loader.GetMainMenuLevelName(), "GoLeaderboard", "Leaderboard"));
			flow.Transitions.Add(MenuScenes.Move("Leaderboard", "Back", Loader.GetMainMenuLevelName()));
			MenuScenes.Button(menu, "LeaderboardButton", "Leaderboard", 780, 200, "GoLeaderboard");

			Resources.RegisterPrefab(RowPrefab, row =>
			{
				// A row is 500x60, so a page of five stacked rows spans 300 pixels.
				row.AddComponent<GUI3DPooledPageSliderItem<LeaderboardScoreData, LeaderboardPage>>().ObjectSize = new Vector2(500, 60);
				row.AddComponent<PoolGameObject>();
			});
			GameObject screen = MenuScenes.Screen(root, "Leaderboard");
			LeaderboardGUI gui = screen.AddComponent<LeaderboardGUI>();
			gui.resetText = MenuScenes.Text(screen, "ResetText", "", 480, 580).gameObject.AddComponent<LeaderboardResetText>();
			gui.processingIcon = MenuScenes.Child(screen, "ProcessingIcon", 880, 580).AddComponent<GUI3DPopFrontTransition>();
			gui.retryButton = MenuScenes.Button(screen, "RetryButton", "Retry", 480, 200, "");
			gui.inviteText = MenuScenes.Text(screen, "InviteText", "", 480, 520);

			GameObject sliderObject = MenuScenes.Child(screen, "PageSlider", 480, 330);
			gui.pageSlider = sliderObject.AddComponent<LeaderboardPageSlider>();
			gui.pageSlider.ItemsPool = sliderObject.AddComponent<Pool>();
			gui.pageSlider.ItemsPool.prefab = Resources.Load(RowPrefab) as GameObject;
			LeaderboardPage page = MenuScenes.Child(sliderObject, "Page", 480, 330).AddComponent<LeaderboardPage>();
			// One column by five rows gives five friends a page.
			page.ItemsCountPerWidth = 1;
			page.ItemsCountPerHeight = 5;
			// Placed at x 60 and 900, either side of the slider centred at 480.
			gui.previousButton = PageButton(screen, "PrevButton", "<", 60, LeaderboardPageButton.TurnPage.Prev, gui.pageSlider);
			gui.nextButton = PageButton(screen, "NextButton", ">", 900, LeaderboardPageButton.TurnPage.Next, gui.pageSlider);
			MenuScenes.Button(screen, "BackButton", "Back", 860, 60, "Back");
		}

		/// <summary>
		/// A 60x60 button at the slider's height of 330, with an empty transition name, so a tap
		/// acts only through its LeaderboardPageButton.
		/// </summary>
		private static LeaderboardPageButton PageButton(GameObject screen, string name, string caption, float x, LeaderboardPageButton.TurnPage turn, LeaderboardPageSlider slider)
		{
			GUI3DButton button = MenuScenes.Button(screen, name, caption, x, 330, "");
			button.ObjectSize = new Vector2(60, 60);
			LeaderboardPageButton turnPage = button.gameObject.AddComponent<LeaderboardPageButton>();
			turnPage.Turn = turn;
			turnPage.PageSlider = slider;
			return turnPage;
		}
	}
}
