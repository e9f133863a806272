namespace ValriNex
{
	/// <summary>
	/// The logic side of one stage object. Start runs StartMain, End runs EndMain and takes the
	/// plug out of its set. The key object is what the set finds the plug by.
	/// </summary>
	public abstract class Plug
	{
		/// <summary>
		/// Raised by End once the plug has ended.
		/// </summary>
		public event System.Action<Plug> onEnded;

		protected Plug()
		{
			this.plugConnection = new PlugConnection(this);
			this.isActive = false;
		}

		/// <summary>
		/// The set this plug was added to; null when it is in none.
		/// </summary>
		public IPlugSet plugSet { get; set; }

		public object keyObject { get; private set; }

		/// <summary>
		/// True from Start until End.
		/// </summary>
		public bool isActive { get; private set; }

		protected PlugConnection plugConnection { get; private set; }

		protected void SetKeyObject(object key)
		{
			// The key may not change while a set holds the plug under the old one.
			Prirerex.Log.Assert(this.plugSet == null, "セットに追加済み");
			this.keyObject = key;
		}

		public void Start()
		{
			Prirerex.Log.Assert(!this.isActive, "すでに開始済み");
			this.isActive = true;
			this.StartMain();
		}

		public void End()
		{
			Prirerex.Log.Assert(this.isActive, "開始していない");
			// Inactive first, so an event raised inside EndMain cannot end the plug twice.
			this.isActive = false;
			this.EndMain();

			if (this.plugSet != null) {
				this.plugSet.Remove(this);
			}

			if (this.onEnded != null) {
				this.onEnded(this);
			}
		}

		protected abstract void StartMain();

		protected abstract void EndMain();
	}
}
