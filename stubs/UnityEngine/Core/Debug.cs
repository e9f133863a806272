// Stand-in for the Unity engine (UnityEngine.Debug): a plain replacement so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	// Console output with a level prefix: logs and warnings to stdout, errors and exceptions to stderr.
	public static class Debug
	{
		static readonly object s_Lock = new object();

		static void Write(bool error, string prefix, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			if ((object)context != null) text += " [" + context.name + "]";
			lock (s_Lock)
			{
				if (error) Console.Error.WriteLine(prefix + text);
				else Console.Out.WriteLine(prefix + text);
			}
		}

		public static void Log(object message)
		{
			Write(false, "[Log] ", message, null);
		}

		public static void LogWarning(object message)
		{
			Write(false, "[Warning] ", message, null);
		}

		public static void LogError(object message)
		{
			Write(true, "[Error] ", message, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(true, "[Exception] ", exception, context);
		}
	}
}
