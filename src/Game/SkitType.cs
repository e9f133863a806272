namespace Game
{
	/// <summary>
	/// The two kinds of skit script: a prayer conversation or a pyramid scene.
	/// </summary>
	public enum SkitType
	{
		Prayer,
		Pyramid,
	}
}
