using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a QuestPresentSelectInfo field for quest present editing in the inspector.
	/// </summary>
	public class QuestPresentSelectUIAttribute : PropertyAttribute{}
}
