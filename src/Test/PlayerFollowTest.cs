/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using ValriNex;

namespace Test {
    public class PlayerFollowTest : MonoBehaviour {
	}
}
