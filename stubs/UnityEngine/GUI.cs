// Stands in for UnityEngine.GUI: the immediate-mode controls; nothing is drawn, each call is recorded by GUIRecorder.
namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		// Kept for the callers; it tints nothing here.
		public static Color color { get; set; } = Color.white;

		public static void Label(Rect position, string text)
		{
			GUIRecorder.Line("label", text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			GUIRecorder.Line("label", text);
		}

		public static bool Button(Rect position, string text)
		{
			return GUIRecorder.Button(text);
		}

		public static string TextField(Rect position, string text)
		{
			return GUIRecorder.Field(text, -1);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return GUIRecorder.Field(text, maxLength);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return GUIRecorder.Toggle(value, text);
		}

		public static void Box(Rect position, string text)
		{
			GUIRecorder.Line("box", text);
		}

		/// <summary>
		/// No offset or clipping here; in Unity the controls inside a group are placed relative to
		/// its rectangle and clipped to it.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			GUIRecorder.Line("texture", image != null ? image.name : null);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
		{
			GUIRecorder.Line("texture", image != null ? image.name : null);
		}

		// The window's contents are drawn at once, inside the frame.
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text)
		{
			GUIRecorder.Line("window", text);
			func(id);
			return clientRect;
		}

		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return ModalWindow(id, clientRect, func, text);
		}

		/// <summary>
		/// Does nothing, as windows keep no order here.
		/// </summary>
		public static void BringWindowToFront(int windowID)
		{
		}
	}
}
