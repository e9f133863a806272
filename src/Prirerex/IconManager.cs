namespace Prirerex
{
	/// <summary>
	/// Icons put on objects in the scene view.
	/// </summary>
	public static class IconManager
	{
		/// <summary>
		/// Colors of the name label.
		/// </summary>
		public enum LabelIcon
		{
			Blue,
			Teal,
			Green,
		}
	}
}
