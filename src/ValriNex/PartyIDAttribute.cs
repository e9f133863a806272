using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a field for party id editing in the inspector.
	/// </summary>
	public class PartyIDAttribute : PropertyAttribute{}
}
