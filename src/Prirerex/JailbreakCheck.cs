using System.IO;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Checks whether the device it runs on is jailbroken (iOS) or rooted (Android).
	/// </summary>
	public static class JailbreakCheck
	{
		/// <summary>
		/// Files found only on jailbroken devices.
		/// </summary>
		static readonly string[] JailbreakPaths = {
			"/Applications/Cydia.app",
			"/Library/MobileSubstrate/MobileSubstrate.dylib",
			"/bin/bash",
			"/usr/sbin/sshd",
			"/etc/apt",
			"/private/var/lib/apt/",
		};

		/// <summary>
		/// Files found only on rooted devices.
		/// </summary>
		static readonly string[] RootPaths = {
			"/system/app/Superuser.apk",
			"/system/bin/su",
			"/system/xbin/su",
			"/sbin/su",
			"/system/xbin/daemonsu",
		};

		/// <summary>
		/// True on a jailbroken or rooted device; other devices (PCs etc.) have nothing to check and give false.
		/// </summary>
		public static bool IsJailbreak()
		{
			string[] paths;

			switch(Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					paths = JailbreakPaths;
					break;
				case RuntimePlatform.Android:
					paths = RootPaths;
					break;
				default:
					return false;
			}

			foreach(string path in paths)
			{
				if(File.Exists(path) || Directory.Exists(path))
				{
					Log.Warning("jailbreak path:{0}", path);
					return true;
				}
			}

			return false;
		}
	}
}
