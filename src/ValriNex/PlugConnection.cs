namespace ValriNex
{
	/// <summary>
	/// The link from a plug to the objects it drives. Connect hands the link to the object, so the
	/// object can find its plug through GetPlug.
	/// </summary>
	public class PlugConnection
	{
		private Plug plug;

		public PlugConnection(Plug p)
		{
			Prirerex.Log.Assert(p != null);
			this.plug = p;
		}

		public void Connect(IPlugConnectable connectable)
		{
			Prirerex.Log.Assert(connectable != null, "connectableがnull");
			connectable.plugConnection = this;
		}

		/// <summary>
		/// The plug as T, or null when the plug is of another type.
		/// </summary>
		public T GetPlug<T>() where T : Plug
		{
			return this.plug as T;
		}
	}
}
