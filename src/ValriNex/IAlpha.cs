namespace ValriNex {
	/// <summary>
	/// Something with a transparency. alpha runs from 0 (transparent) to 1 (opaque).
	/// </summary>
	public interface IAlpha {
		float alpha { get; set; }
	}
}
