using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// The round shadow of a figure (the "Shadow" child). Figure only looks it up.
	/// </summary>
	public class BlobShadow : MonoBehaviour {
	}
}
