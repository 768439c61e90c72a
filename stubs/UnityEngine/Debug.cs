// Stand-in for Unity's Debug: the log goes to standard output and is kept for the host and tests to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Stand-in only: every line logged so far.</summary>
		public static readonly List<string> Lines = new List<string>();
		/// <summary>Stand-in only: whether lines are also written to standard output.</summary>
		public static bool Echo = true;

		private static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Lines.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}
}
