// Stands in for UnityEngine.Debug: log lines go to the console (standard output).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_lock = new object();

		/// <summary>
		/// Unlike Unity's log types, every kind goes to standard output, told apart only by its
		/// prefix.
		/// </summary>
		static void Write(string kind, object message)
		{
			lock (s_lock) Console.Out.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
