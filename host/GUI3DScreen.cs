using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The host's view of the 3D GUI: a tap on one of its objects, given as the pointer the GUI reads (the mouse pressed on
	/// the object's place on the screen, released on the next frame), and the GUI's state, screens and popup as text.
	/// </summary>
	public static class GUI3DScreen
	{
		/// <summary>
		/// The place on the screen to tap for the object, or null when it is not a GUI3D object the pointer can reach.
		/// </summary>
		public static Vector3? PlaceOf(GameObject target)
		{
			GUI3DInteractiveObject obj = target.GetComponent<GUI3DInteractiveObject>();
			if (obj == null)
				return null;
			return obj.RealPosition();
		}

		public static List<string> Describe()
		{
			List<string> lines = new List<string>();
			GUI3DManager manager = Object.FindObjectOfType<GUI3DManager>();
			if (manager == null)
				return lines;
			GUI3DTransitionManager flow = manager.TransitionManager;
			lines.Add("[gui3d] state " + (flow != null ? flow.CurrentState : "?") + (flow != null && flow.ExecutingTransition ? " (transition running)" : ""));
			foreach (GUI3D gui in manager.GetComponentsInChildren<GUI3D>())
			{
				if (gui is GUI3DPopupManager)
					continue;
				if (gui is GUI3DPopup)
					lines.Add("[gui3d] popup " + gui.name + ":" + Contents(gui));
				else if (gui.IsShowing)
					lines.Add("[gui3d] screen " + gui.name + ":" + Contents(gui));
			}
			return lines;
		}

		private static string Contents(GUI3D gui)
		{
			string s = "";
			foreach (GUI3DObject o in gui.GetComponentsInChildren<GUI3DObject>())
			{
				Vector3 at = o.transform.position;
				// What a transition holds off the screen is not on it.
				if (o == gui || !o.IsVisible() || at.x < 0f || at.x > UnityEngine.Screen.width || at.y < 0f || at.y > UnityEngine.Screen.height)
					continue;
				if (o is GUI3DText)
				{
					if (((GUI3DText)o).Text.Length > 0 && o.transform.parent.GetComponent<GUI3DInteractiveObject>() == null)
						s += " \"" + ((GUI3DText)o).Text + "\"";
				}
				else if (o is GUI3DPooledPageSliderItem<LeaderboardScoreData, LeaderboardPage>)
				{
					// A leaderboard row: its rank, name and score, as its prefab would draw them.
					LeaderboardScoreData row = ((GUI3DPooledPageSliderItem<LeaderboardScoreData, LeaderboardPage>)o).Item;
					s += " [" + row.rank + ". " + row.name + " " + row.score + "]";
				}
				else if (o is GUI3DInteractiveObject)
				{
					GUI3DText caption = o.GetComponentInChildren<GUI3DText>();
					string state = o is GUI3DCheckbox ? (((GUI3DCheckbox)o).Checked ? " [x]" : " [ ]") : "";
					if (!((GUI3DInteractiveObject)o).IsEnabled())
						state += " (disabled)";
					// Where the name alone reaches another object (every shop card's tap area is "Button"), the path from its parent.
					string name = GameObject.Find(o.name) == o.gameObject ? o.name : o.transform.parent.name + "/" + o.name;
					s += " [" + name + (caption != null && caption.Text.Length > 0 ? " \"" + caption.Text + "\"" : "") + state + "]";
				}
			}
			return s;
		}
	}
}
