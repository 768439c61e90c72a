// Stand-in only (no Unity counterpart): records what the immediate-mode GUI drew each frame as text, and feeds it the presses and texts the host queued.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIRecorder
	{
		class Press { public string caption; public bool used; }
		class Text { public int field; public string text; public bool used; }

		static List<string> frame = new List<string>();
		static List<string> lastFrame = new List<string>();
		static List<Press> queuedPresses = new List<Press>();
		static List<Press> presses = new List<Press>();
		static List<Text> queuedTexts = new List<Text>();
		static List<Text> texts = new List<Text>();
		static HashSet<string> pressedThisFrame = new HashSet<string>();
		static int fieldCount;

		// The lines recorded by the last finished frame, in drawing order.
		public static IReadOnlyList<string> LastFrame { get { return lastFrame; } }

		// Before the OnGUI calls of a frame: presses and texts queued so far take effect in this frame.
		public static void BeginFrame()
		{
			frame = new List<string>();
			fieldCount = 0;
			pressedThisFrame.Clear();
			presses.AddRange(queuedPresses);
			queuedPresses.Clear();
			texts.AddRange(queuedTexts);
			queuedTexts.Clear();
			Event.current = new Event { type = EventType.Repaint };
		}

		// After the OnGUI calls: publishes the frame's lines; presses and texts not consumed wait for a later frame.
		public static void EndFrame()
		{
			lastFrame = frame;
			frame = new List<string>();
			presses.RemoveAll(p => p.used);
			texts.RemoveAll(t => t.used);
		}

		// From the next frame on, the first Button or Toggle drawn with this caption is pressed, once.
		public static void QueuePress(string caption)
		{
			queuedPresses.Add(new Press { caption = caption });
		}

		// From the next frame on, the text field with this index (0-based, in drawing order within a frame) returns this text, once.
		public static void QueueText(int fieldIndex, string text)
		{
			queuedTexts.Add(new Text { field = fieldIndex, text = text });
		}

		public static void Reset()
		{
			frame = new List<string>();
			lastFrame = new List<string>();
			queuedPresses.Clear();
			presses.Clear();
			queuedTexts.Clear();
			texts.Clear();
			pressedThisFrame.Clear();
			fieldCount = 0;
			Event.current = new Event { type = EventType.Repaint };
			GUI.color = Color.white;
		}

		internal static void Line(string kind, string text)
		{
			frame.Add(string.IsNullOrEmpty(text) ? "[" + kind + "]" : "[" + kind + "] " + text);
		}

		// One press per caption per frame, so a pressed button returns true in only one call.
		static bool Pressed(string caption)
		{
			if (pressedThisFrame.Contains(caption ?? string.Empty))
				return false;
			foreach (Press p in presses) {
				if (!p.used && p.caption == (caption ?? string.Empty)) {
					p.used = true;
					pressedThisFrame.Add(p.caption);
					return true;
				}
			}
			return false;
		}

		internal static bool Button(string caption)
		{
			Line("button", caption);
			return Pressed(caption);
		}

		internal static bool Toggle(bool value, string caption)
		{
			if (Pressed(caption))
				value = !value;
			Line(value ? "toggle x" : "toggle  ", caption);
			return value;
		}

		// maxLength < 0: no limit.
		internal static string Field(string text, int maxLength)
		{
			int index = fieldCount++;
			foreach (Text t in texts) {
				if (!t.used && t.field == index) {
					t.used = true;
					text = t.text;
					if (maxLength >= 0 && text != null && text.Length > maxLength)
						text = text.Substring(0, maxLength);
					break;
				}
			}
			Line("field " + index, text);
			return text;
		}
	}
}
