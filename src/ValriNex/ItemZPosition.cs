namespace ValriNex
{
	/// <summary>
	/// Hands out z positions for stage items. Each ItemZType has its own band, nearest the camera
	/// first; inside a band every call gives the next slot, so items of one type never share a z
	/// and the later item is drawn in front. Clear starts every band again (once per stage).
	/// </summary>
	public static class ItemZPosition
	{
		// The front of the nearest band, in front of the stage at z 0.
		private const float FrontZ = -3.0f;
		// The depth of one band.
		private const float BandDepth = 0.2f;
		// The slots of one band; the slot count wraps after this.
		private const int BandSlots = 1000;

		private static int[] counts = new int[System.Enum.GetValues(typeof(ItemZType)).Length];

		public static float CalcZ(ItemZType type)
		{
			int n = counts[(int)type];
			counts[(int)type] = (n + 1) % BandSlots;
			// Later slots move toward the camera, from the back of the band to its front.
			return FrontZ + BandDepth * ((int)type + 1) - BandDepth * n / BandSlots;
		}

		public static void Clear()
		{
			System.Array.Clear(counts, 0, counts.Length);
		}
	}
}
