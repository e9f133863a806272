using Prirerex;

namespace Game
{
	/// <summary>
	/// The full-screen fade of the game's screen changes (see FadeInOutDrawer). While the screen
	/// is hidden it may show tips.
	/// </summary>
	public class GeneFadeInOutDrawer : FadeInOutDrawer
	{
		/// <summary>
		/// Whether tips are shown while the screen is hidden.
		/// </summary>
		public bool showTips { get; set; }
	}
}
