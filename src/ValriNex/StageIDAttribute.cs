using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a field for stage id editing in the inspector.
	/// </summary>
	public class StageIDAttribute : PropertyAttribute{}
}
