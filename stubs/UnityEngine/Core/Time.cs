// Stand-in for the Unity engine (UnityEngine.Time): a plain replacement so the game's scripts run outside Unity.
namespace UnityEngine
{
	// Frame time, advanced by PlayerLoop.Frame (a fixed step of 1/30 s, scaled by timeScale).
	public static class Time
	{
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;
		static float s_MaximumDeltaTime = 1f / 3f;

		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static double s_FixedTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedUpdate;

		// Inside FixedUpdate the frame step is the fixed step, as in the engine.
		public static float deltaTime
		{
			get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float time
		{
			get { return (float)(s_InFixedUpdate ? s_FixedTime : s_Time); }
		}

		// Time of the loop without scaling (frames are stepped, not measured, so runs repeat exactly).
		public static float realtimeSinceStartup
		{
			get { return (float)s_UnscaledTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float maximumDeltaTime
		{
			get { return s_MaximumDeltaTime; }
			set { s_MaximumDeltaTime = value; }
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_MaximumDeltaTime = 1f / 3f;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_Time = 0f;
			s_UnscaledTime = 0f;
			s_FixedTime = 0f;
			s_FrameCount = 0;
			s_InFixedUpdate = false;
		}
	}
}
