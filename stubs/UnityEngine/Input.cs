// Stand-in for Unity's Input: the host or a test sets keys, buttons, the mouse, touches and axes; the game reads them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static readonly HashSet<string> buttonsDown = new HashSet<string>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly bool[] mouseHeld = new bool[3];
		private static readonly bool[] mouseDown = new bool[3];
		private static readonly bool[] mouseUp = new bool[3];
		private static readonly List<KeyCode> releaseNextFrame = new List<KeyCode>();
		private static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static string inputString = "";
		public static bool multiTouchEnabled = true;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// A button name that is not set up gives false here, unlike Unity, which throws an
		/// ArgumentException for it.
		/// </summary>
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		/// <summary>
		/// An axis that was never set gives 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// This is the same value as GetAxis, since nothing is smoothed here; in Unity the smoothed
		/// axis can lag behind the raw one.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		/// <summary>Stand-in only: a key pressed for one frame (down this frame, up the next).</summary>
		public static void PressKey(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
			releaseNextFrame.Add(key);
		}

		/// <summary>Stand-in only: holds or releases a key.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}

		/// <summary>Stand-in only: a virtual button pressed this frame.</summary>
		public static void PressButton(string name) { buttonsDown.Add(name); }

		/// <summary>Stand-in only: sets a virtual axis.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>Stand-in only: moves the mouse and holds or releases its button.</summary>
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}

		/// <summary>Stand-in only: the touches of this frame.</summary>
		public static void SetTouches(params Touch[] list) { touchList = list; }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			buttonsDown.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			foreach (KeyCode k in releaseNextFrame) if (held.Remove(k)) up.Add(k);
			releaseNextFrame.Clear();
			inputString = "";
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); buttonsDown.Clear(); axes.Clear(); releaseNextFrame.Clear();
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
			touchList = new Touch[0];
			inputString = "";
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}
}
