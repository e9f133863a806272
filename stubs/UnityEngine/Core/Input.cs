// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	// There is no device: keys, buttons and axes hold what a test or host sets (nothing is pressed otherwise).
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<string> s_Buttons = new HashSet<string>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key)
		{
			return s_Keys.Contains(key);
		}

		public static bool GetButton(string buttonName)
		{
			return s_Buttons.Contains(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		// Held values for a host or a test.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) s_Keys.Add(key);
			else s_Keys.Remove(key);
		}

		public static void SetButton(string buttonName, bool down)
		{
			if (down) s_Buttons.Add(buttonName);
			else s_Buttons.Remove(buttonName);
		}

		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
		}
	}

	// The keys the game reads (values as the engine numbers them).
	public enum KeyCode
	{
		None,
		Return,
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		Alpha5,
		Alpha6,
		Alpha7,
		W,
		Z,
		KeypadEnter,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		RightShift,
		LeftShift,
	}
}
