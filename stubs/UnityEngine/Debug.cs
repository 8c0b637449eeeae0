// Stand-in for the Unity engine (UnityEngine.Debug, Gizmos): log lines on standard output, no drawing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string level, object message)
		{
			Console.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Error", exception); }
		public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		/// <summary>
		/// These draw nothing in this stub, unlike Unity, which draws gizmos in the Scene view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
