using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a TreasureSelectInfo field for treasure editing in the inspector.
	/// </summary>
	public class TreasureSelectUIAttribute : PropertyAttribute{}
}
