/*
 * An empty component: it has no fields and its Awake does nothing.
 */
namespace ValriNex {
using UnityEngine;

// 物理抵抗を引数にするために用意されたコンポーネント.
public class Rigidbody2DParam : MonoBehaviour 
{
	void Awake () 
	{
	}
}
}
