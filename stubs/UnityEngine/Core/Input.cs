// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): a plain replacement so the game's scripts run outside Unity.
namespace UnityEngine
{
	// There is no device: no key or button is pressed and every axis rests at 0.
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}

	// The keys the game reads.
	public enum KeyCode
	{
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
