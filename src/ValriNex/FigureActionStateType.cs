namespace ValriNex
{
	/// <summary>
	/// What a figure's current action state is doing (ActionState.GetFigureActionStateType).
	/// </summary>
	public enum FigureActionStateType
	{
		None,
		Ground,
		Air,
		Attack,
		ChantMagic,
		Damage,
		Dead,
		Kneeling,
		Hang,
		ClimbUp,
		WaterSurface,
		WaterBottom,
		FighterEntry,
		FighterGacha,
		Revival,
		Fatata,
	}
}
