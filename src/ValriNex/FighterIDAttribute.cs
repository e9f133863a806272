/*
 * Empty PropertyAttribute with no members, usable to mark serialized fields.
 */
using UnityEngine;

namespace ValriNex{
	public class FighterIDAttribute : PropertyAttribute{}
}
