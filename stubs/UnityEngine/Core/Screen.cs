// Stand-in for the Unity engine (UnityEngine.Screen): a plain replacement so the game's scripts run outside Unity.
namespace UnityEngine
{
	// The size of the (absent) screen: held values, 1280x720 unless set.
	public static class Screen
	{
		static int s_Width = 1280;
		static int s_Height = 720;

		public static int width
		{
			get { return s_Width; }
			set { s_Width = value; }
		}

		// How long until the screen dims (SleepTimeout values); held only.
		public static int sleepTimeout { get; set; }

		public static int height
		{
			get { return s_Height; }
			set { s_Height = value; }
		}
	}
}
