// Stand-in for the Unity engine (UnityEngine.Random): a plain seeded random source so the game's scripts run outside Unity.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random sRandom = new System.Random();

		/// <summary>Restarts the sequence from a seed.</summary>
		public static void InitState(int seed)
		{
			sRandom = new System.Random(seed);
		}

		/// <summary>0..1, both ends included.</summary>
		public static float value
		{
			get { return (float)(sRandom.Next(0, 0x1000001) / (double)0x1000000); }
		}

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>min..max-1; min when the range is empty.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return sRandom.Next(min, max);
		}

	}
}
