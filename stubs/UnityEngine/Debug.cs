// Stand-in for UnityEngine.Debug: each message is one line on standard error.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string level, object message) { Console.Error.WriteLine(level + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | ")); }
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored here; Unity uses it to highlight that object when the
		/// Console message is selected.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		/// The exception and the first frame of its stack outside the engine and the runtime.
		public static void LogException(Exception exception, Object context)
		{
			// Writes only the type, the message and one frame; Unity logs the exception's full
			// stack trace.
			string where = "";
			foreach (StackFrame f in new StackTrace(exception, true).GetFrames())
			{
				var m = f.GetMethod();
				Type t = m?.DeclaringType;
				if (t == null || t.Assembly == typeof(Debug).Assembly || (t.Namespace ?? "").StartsWith("System") || (t.Namespace ?? "").StartsWith("Internal")) continue;
				string at = t.Name.StartsWith("<") && t.DeclaringType != null ? t.DeclaringType.FullName + "." + t.Name.Substring(1, t.Name.IndexOf('>') - 1) : t.FullName + "." + m.Name;
				where = " at " + at + (f.GetFileName() != null ? " (" + System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber() + ")" : "");
				break;
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}
	}
}
