/*
 * Passes scroll deltas on to the nearest PRStage up the hierarchy, while this object is active in
 * the hierarchy.
 */
using Prirerex;

namespace Game {
/// <summary>
/// マウスの回転で拡大縮小を行います
/// </summary>
public class PRZoomScroll : UnityEngine.MonoBehaviour {
	PRStage mStage;

	/// <summary>
	/// UICamera#onScrollから
	/// </summary>
	/// <param name="delta">Delta.</param>
	void OnScroll( float delta ) {
		if( stage != null && gameObject.activeInHierarchy ) {
			stage.OnZoomScroll(delta);
		}
	}

	PRStage stage {
		get {
			// The lookup runs again on each call until a stage is found.
			if( mStage == null ) {
				mStage = Util.GetComponentFromParent<PRStage>( gameObject, false );
			}
			return mStage;
		}
	}
}

} // Game
