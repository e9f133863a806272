// Stand-in for the Unity engine (UnityEngine.Random): a plain seeded random source so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int sSeed = Environment.TickCount;
		static System.Random sRandom = new System.Random(sSeed);

		/// <summary>Setting the seed restarts the sequence.</summary>
		public static int seed
		{
			get { return sSeed; }
			set { InitState(value); }
		}

		public static void InitState(int newSeed)
		{
			sSeed = newSeed;
			sRandom = new System.Random(newSeed);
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

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = sRandom.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(sRandom.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				double z = sRandom.NextDouble() * 2.0 - 1.0;
				double angle = sRandom.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r), (float)z);
			}
		}

	}
}
