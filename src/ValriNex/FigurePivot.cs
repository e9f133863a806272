namespace ValriNex
{
	/// <summary>
	/// A point on a figure, see Figure.GetPivotPosition.
	/// </summary>
	public enum FigurePivot
	{
		Origin,
		Center,
		HeadCenter,
		HeadUpper,
		HeadLower,
	}
}
