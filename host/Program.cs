using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game at the scene "Startup" and runs it from an input script (a file named on the command line, or standard input):
	///   frames N        run N frames (a bare number does the same)
	///   press CAPTION   press the on-screen button with that caption on the next frame
	///   type N TEXT     type TEXT into the text field number N (as printed on the screen)
	///   key NAME        press a key (a KeyCode name) for one frame
	///   hold NAME       hold a key down (no frame runs) until "release NAME"
	///   tap NAME        tap the object with that name: a GUI3D object through the pointer (pressed on its place, released on
	///                   the next frame), any other through the mouse messages the engine sends it
	///   load SCENE      load a scene by name
	///   pause | resume  the application loses or regains focus
	///   screen          print what the last frame drew
	///   where NAME      print where the object with that name (or path, from its root) is on the screen
	///   sounds          print the sounds playing (there is no audio output)
	/// After each command that runs frames, the screen is printed when it changed.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.IsInputRedirected ? Console.In : new StringReader("frames 120\nscreen");
			// The game's server stand-in, at the sandbox address the scenes give GarvaRoInfo.
			Server.GameServer server = new Server.GameServer();
			server.Start(Scenes.ServerPort);
			// The platform the game runs as (a RuntimePlatform name such as Android); unset, the stand-in's desktop player.
			string platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
			if (!string.IsNullOrEmpty(platform)) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
			// The backend's sale: item 4207 (a hat) at half price for three days from today.
			server.AddOffer(DateTime.UtcNow.Date, 3, 50, 4207);
			Scenes.RegisterAll();
			Application.LoadLevel("Startup");
			PlayerLoop.Frame();
			PrintScene();
			string line;
			while ((line = script.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				Run(line);
			}
			PlayerLoop.Quit();
			PlayerPrefs.Save();
			server.Stop();
			return PlayerLoop.Errors.Count == 0 ? 0 : 1;
		}

		private static string lastScreen = "";

		private static void Run(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1] : "";
			int frames;
			switch (parts[0])
			{
				case "frames": Frames(int.Parse(arg)); break;
				case "press": GUIRecorder.QueuePress(arg); Frames(2); break;
				case "type":
					string[] field = arg.Split(new[] { ' ' }, 2);
					GUIRecorder.QueueText(int.Parse(field[0]), field.Length > 1 ? field[1] : "");
					Frames(1);
					break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Frames(1); break;
				case "hold": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), true); break;
				case "release": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), false); break;
				case "tap": Tap(arg); break;
				case "load": Application.LoadLevel(arg); Frames(1); break;
				case "pause": PlayerLoop.Broadcast("OnApplicationFocus", false); PlayerLoop.Broadcast("OnApplicationPause", true); Frames(1); break;
				case "resume": PlayerLoop.Broadcast("OnApplicationPause", false); PlayerLoop.Broadcast("OnApplicationFocus", true); Frames(1); break;
				case "screen": PrintScreen(true); break;
				case "where": Where(arg); break;
				case "sounds": PlatformSetup.PrintSounds(); break;
				default:
					if (int.TryParse(parts[0], out frames)) Frames(frames);
					else Console.WriteLine("?? unknown command");
					break;
			}
		}

		private static void Tap(string name)
		{
			GameObject target = GameObject.Find(name);
			if (target == null)
			{
				Console.WriteLine("?? no object named " + name);
				return;
			}
			Vector3? place = GUI3DScreen.PlaceOf(target);
			if (place.HasValue)
			{
				Input.SetMouse(place.Value, 0, true);
				Frames(1);
				Input.SetMouse(place.Value, 0, false);
				Frames(1);
				return;
			}
			PlayerLoop.Send(target, "OnMouseDown");
			PlayerLoop.Send(target, "OnMouseUpAsButton");
			PlayerLoop.Send(target, "OnMouseUp");
			Frames(1);
		}

		private static void Where(string name)
		{
			GameObject target = GameObject.Find(name);
			GUI3DObject obj = target != null ? target.GetComponent<GUI3DObject>() : null;
			Console.WriteLine(target == null ? "?? no object named " + name : name + " at " + target.transform.position + (obj != null && !obj.IsVisible() ? " (hidden)" : ""));
		}

		private static void Frames(int count)
		{
			string scene = Application.loadedLevelName;
			PlayerLoop.Frames(count);
			if (Application.loadedLevelName != scene) PrintScene();
			PrintScreen(false);
		}

		// The scene's name and its top-level objects with their components.
		private static void PrintScene()
		{
			Console.WriteLine("== scene " + Application.loadedLevelName);
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null)
					Console.WriteLine("   " + t.name + ": " + string.Join(", ", Array.ConvertAll(t.GetComponents<Component>(), c => c.GetType().Name)));
		}

		private static void PrintScreen(bool always)
		{
			string screen = string.Join("\n", GUIRecorder.LastFrame);
			string gui = string.Join("\n", GUI3DScreen.Describe());
			if (gui.Length > 0) screen = screen.Length > 0 ? screen + "\n" + gui : gui;
			if (!always && screen == lastScreen) return;
			lastScreen = screen;
			Console.WriteLine("== screen (frame " + Time.frameCount + ")");
			if (screen.Length > 0) Console.WriteLine(screen);
		}
	}
}
