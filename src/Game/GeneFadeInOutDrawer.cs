using Prirerex;

namespace Game
{
	/// <summary>
	/// The full-screen fade of the game's screen changes (see FadeInOutDrawer).
	/// </summary>
	public class GeneFadeInOutDrawer : FadeInOutDrawer
	{
	}
}
