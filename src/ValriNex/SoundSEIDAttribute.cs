using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Marks a string field to be edited as a sound effect ID.
	/// </summary>
	public class SoundSEIDAttribute : PropertyAttribute{}
}
