// Stand-in for UnityEngine's Debug: log lines go to standard output (one line each); drawing does nothing.
using System;

namespace UnityEngine {
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public class Debug {
		/// <summary>
		/// This stub always gives true, while Unity gives true only in the editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(LogType type, string prefix, object message) {
			string s = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + s.Replace("\r", "").Replace("\n", " | "));
			Application.Log(s, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, "", message); }
		/// <summary>
		/// The context is ignored here and in the other context overloads, while Unity links the
		/// message to that object.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, "", message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, "", string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, "Warning: ", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, "Warning: ", string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, "Error: ", message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, "Error: ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, "Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception) {
			string at = exception.StackTrace == null ? "" : exception.StackTrace.Split('\n')[0].Trim();
			Write(LogType.Exception, "Exception: ", exception.GetType().Name + ": " + exception.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		/// <summary>
		/// This does nothing here, while Unity pauses the editor.
		/// </summary>
		public static void Break() { }
	}
}
