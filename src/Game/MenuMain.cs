using UnityEngine;

namespace Game
{
	/// <summary>
	/// Base of a menu screen: each menu names its title and detail text.
	/// </summary>
	public abstract class MenuMain : MonoBehaviour
	{
		public abstract string stMenuTitle { get; }

		public abstract string stMenuDetail { get; }
	}
}
