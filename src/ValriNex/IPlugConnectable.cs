namespace ValriNex
{
	/// <summary>
	/// An object a Plug connects to; it keeps the connection to reach its plug.
	/// </summary>
	public interface IPlugConnectable
	{
		PlugConnection plugConnection { get; set; }
	}
}
