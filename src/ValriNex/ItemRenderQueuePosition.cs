namespace ValriNex
{
	/// <summary>
	/// Hands out render queue values for stage renderers. Each RenderQueueType has a range in the
	/// transparent queue; every call gives the next value, so a later effect is drawn over an
	/// earlier one.
	/// </summary>
	public static class ItemRenderQueuePosition
	{
		// The transparent queue of the engine.
		private const int TransparentQueue = 3000;
		// The values of one range; the count wraps after this.
		private const int RangeSize = 100;

		private static int[] counts = new int[System.Enum.GetValues(typeof(RenderQueueType)).Length];

		public static int CalcRenderQueue(RenderQueueType type)
		{
			int n = counts[(int)type];
			counts[(int)type] = (n + 1) % RangeSize;
			return TransparentQueue + RangeSize * (int)type + n;
		}
	}
}
