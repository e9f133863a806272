namespace ValriNex
{
	/// <summary>
	/// The render queue band of a stage renderer (see ItemRenderQueuePosition).
	/// </summary>
	public enum RenderQueueType
	{
		Effect2D,
	}
}
