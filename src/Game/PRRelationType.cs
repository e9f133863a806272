namespace Game
{
	/// <summary>
	/// The kind of relation an episode box stands for; set on the box in the page scene.
	/// </summary>
	public enum PRRelationType
	{
	}
}
