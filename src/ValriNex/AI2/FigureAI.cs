namespace ValriNex.AI2
{
	/// <summary>
	/// The AI of a figure (FighterAI, EnemyAI), seen from its plug.
	/// </summary>
	public interface FigureAI
	{
		AIWork work { get; }
	}
}
