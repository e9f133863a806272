// Stand-in for the Unity engine (UnityEngine.Application, SystemLanguage): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	// The running player: paths, language, and scene loads (recorded, as scenes are not written here).
	public static class Application
	{
		const string ProductFolder = "Game";

		// Every scene load asked for, in order.
		public static readonly List<string> requestedLevels = new List<string>();

		public static bool isPlaying
		{
			get { return true; }
		}

		// This stand-in runs as a Linux player.
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		// The game loads its scenes additively, so no scene has replaced the first (unnamed) one.
		public static string loadedLevelName
		{
			get { return ""; }
		}

		// ~/.local/share/Game, or the folder named by GAME_DATA_DIR.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					string share = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
					if (string.IsNullOrEmpty(share))
						share = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
					dir = Path.Combine(share, ProductFolder);
				}
				return dir.TrimEnd('/');
			}
		}

		// The player's data folder, beside the program.
		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("[Engine] open URL: " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.Out.WriteLine("[Engine] external call: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		internal static void Reset()
		{
			requestedLevels.Clear();
		}

		static void Request(string name)
		{
			requestedLevels.Add(name);
			Console.Out.WriteLine("[Engine] scene load requested: " + name);
		}

		public static void LoadLevelAdditive(string name)
		{
			Request(name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Request(levelName);
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.CompleteNextFrame(op);
			return op;
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer,
		Android,
		LinuxPlayer,
	}

	public enum SystemLanguage
	{
		English,
		Japanese,
		Unknown,
	}
}
