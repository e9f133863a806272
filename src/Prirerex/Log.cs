/*
 * Static logging front end. Each public overload builds a message, either from a format and its
 * arguments or, with no arguments, from the name of the calling method, and hands it with its
 * level to Output. Output drops levels below logLevel, sends Info and Warning to the matching
 * Debug call and Error and Assert to Debug.LogError, then raises onOutput. Assert never throws.
 */
using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Logging. Levels below logLevel are dropped; every output also goes to onOutput.
	/// </summary>
	public static class Log
	{
		public enum LogLevel
		{
			Info,
			Warning,
			Error,
			Assert,
		}

		/// <summary>
		/// Lowest level that is output.
		/// </summary>
		public static LogLevel logLevel = LogLevel.Info;

		/// <summary>
		/// Called for every output.
		/// </summary>
		public static event Action<LogLevel, string> onOutput;

		public static void Info()
		{
			Output(LogLevel.Info, CallerName());
		}

		public static void Info(object format, params object[] args)
		{
			Output(LogLevel.Info, Format(format, args));
		}

		public static void Warning()
		{
			Output(LogLevel.Warning, CallerName());
		}

		public static void Warning(object format, params object[] args)
		{
			Output(LogLevel.Warning, Format(format, args));
		}

		public static void Error()
		{
			Output(LogLevel.Error, CallerName());
		}

		public static void Error(object format, params object[] args)
		{
			Output(LogLevel.Error, Format(format, args));
		}

		/// <summary>
		/// Outputs only when condition is false; execution goes on.
		/// </summary>
		public static void Assert(bool condition)
		{
			if(condition == false){
				Output(LogLevel.Assert, "Assert: " + CallerName());
			}
		}

		public static void Assert(bool condition, object format, params object[] args)
		{
			if(condition == false){
				Output(LogLevel.Assert, "Assert: " + Format(format, args));
			}
		}

		//////////////////////////////////////////////////////////////////

		static string Format(object format, object[] args)
		{
			if(format == null)
				return "null";

			// With no arguments the format text is returned as it is, so braces in a plain message
			// are never parsed by string.Format.
			if(args == null || args.Length == 0)
				return format.ToString();

			return string.Format(format.ToString(), args);
		}

		/// <summary>
		/// Name of the calling method (Log itself skipped).
		/// </summary>
		static string CallerName()
		{
			// Skipping two frames passes over CallerName and the public Log method, so frame 0 is
			// the code that called Log.Info, Warning, Error or Assert.
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(2, false);
			System.Reflection.MethodBase method = trace.FrameCount > 0 ? trace.GetFrame(0).GetMethod() : null;

			if(method == null)
				return string.Empty;

			return (method.DeclaringType != null ? method.DeclaringType.Name + "." : string.Empty) + method.Name;
		}

		static void Output(LogLevel level, string message)
		{
			// This relies on the enum order Info < Warning < Error < Assert; with logLevel Error,
			// Info and Warning are dropped but Assert still goes out.
			if(level < logLevel)
				return;

			switch(level)
			{
				case LogLevel.Info:
					Debug.Log(message);
					break;
				case LogLevel.Warning:
					Debug.LogWarning(message);
					break;
				default:
					Debug.LogError(message);
					break;
			}

			// onOutput only receives messages that passed the level filter.
			if(onOutput != null){
				onOutput(level, message);
			}
		}
	}
}
