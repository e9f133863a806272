namespace ValriNex {
	/// <summary>
	/// 透明度を持つもの. alpha runs from 0 (transparent) to 1 (opaque).
	/// </summary>
	public interface IAlpha {
		float alpha { get; set; }
	}
}
