// SCRATCH ONLY: stands in for the MainMenu and InGame builders of issues 8 and 10, with issue 13's parts in them.
using UnityEngine;
namespace Host
{
	public static class ScratchScenes
	{
		public static void Register()
		{
			Application.RegisterScene("MainMenu", MainMenu);
			Application.RegisterScene("InGame", InGame);
		}
		static GameObject Gui(out GameObject popups, out GUI3DTransitionManager tm, string start)
		{
			GameObject gui = new GameObject("GUI3D");
			gui.AddComponent<GUI3DManager>();
			gui.AddComponent<GUI3DGlobalParameters>();
			tm = gui.AddComponent<GUI3DTransitionManager>();
			tm.StartState = start;
			popups = new GameObject("Popups");
			popups.transform.parent = gui.transform;
			popups.AddComponent<GUI3DPopupManager>();
			return gui;
		}
		static void MainMenu()
		{
			GameObject game = new GameObject("Game");
			MissionsSetup.AddAll(game);
			GameObject popups; GUI3DTransitionManager tm;
			GameObject gui = Gui(out popups, out tm, "Incentives");
			MissionsScreens.AddMainMenu(gui, popups, tm);
		}
		static void InGame()
		{
			GameObject game = new GameObject("Game");
			MissionsSetup.AddAll(game);
			GameObject popups; GUI3DTransitionManager tm;
			game.AddComponent<TrackManager>();
			GameObject gui = Gui(out popups, out tm, "Hud");
			MissionsScreens.AddInGame(gui, popups, tm);
		}
	}
}
