/*
 * Each frame, moves this object to its source's local x and y, each scaled by offsetScale, and
 * keeps its own z. For example, a source at (100, 40) with a scale of (0.5, 0.5) gives (50, 20).
 */
namespace Game
{
/// <summary>
/// sourceTransformのlocalPositionからのxy位置のオフセット位置に移動するスクリプトです
/// </summary>
public class PRTransformOffsetPosition : UnityEngine.MonoBehaviour {
	public UnityEngine.Transform sourceTransform;
	public UnityEngine.Vector2 offsetScale = UnityEngine.Vector2.one;

	// Update is called once per frame
	void Update () {
		if( sourceTransform == null ) {
			return;
		}

		UnityEngine.Vector3 pos;
		pos.x = offsetScale.x * sourceTransform.localPosition.x;
		pos.y = offsetScale.y * sourceTransform.localPosition.y;
		pos.z = transform.localPosition.z;
		transform.localPosition = pos;
	}
}

} // Game
