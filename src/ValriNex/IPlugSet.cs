namespace ValriNex
{
	/// <summary>
	/// A set of plugs. A plug that ends removes itself from its set.
	/// </summary>
	public interface IPlugSet
	{
		void Remove(Plug plug);
	}
}
