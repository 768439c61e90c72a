// Stands in for UnityEngine.GUILayout: the auto-layout controls; there is no layout, each control is recorded by GUIRecorder in call order.
namespace UnityEngine
{
	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUIRecorder.Line("label", text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUIRecorder.Line("label", text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUIRecorder.Button(text);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUIRecorder.Button(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUIRecorder.Field(text, -1);
		}

		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUIRecorder.Field(text, -1);
		}

		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUIRecorder.Field(text, -1);
		}

		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUIRecorder.Toggle(value, text);
		}

		public static void Space(float pixels)
		{
		}

		// Begin/End pairs keep no stack, so a form that returns between them does no harm.
		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		/// <summary>
		/// The position comes back unchanged because no input scrolls it; Unity returns the
		/// position after the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		/// <summary>
		/// The width is dropped; in Unity this option fixes the control's width in the layout.
		/// </summary>
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption MaxHeight(float maxHeight)
		{
			return new GUILayoutOption();
		}
	}
}
