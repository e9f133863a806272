/*
 * Shows one work page inside a scroll view and converts between the scroll panel's offset and page
 * coordinates. SetCurrentPage swaps in a duplicate of a source page and carries the old page's
 * zoom over. focusPosition reads or writes the page point at the panel origin, and Zoom uses it to
 * keep that point in place while the page scales. Box, episode and wheel input is re-raised as
 * events.
 */
using System;
using Prirerex;

namespace Game
{
public class PRStage : UnityEngine.MonoBehaviour {
	public event Action<int> onSelectEpisodeBox;
	public event Action<PRPrayerInfo> onPrayerDetail;
	public event Action<float> onMouseWheelZoom;

	private UIScrollView scrollView;
	private UnityEngine.GameObject bgParent;

	[UnityEngine.Header("最初に表示するときのページ拡大スケール")]
	public float firstZoomScale = 1.0f;
	[UnityEngine.Header("拡大アニメーション時間1")]
	public float zoomDulation1 = 0.5f;
	[UnityEngine.Header("拡大アニメーション時間2")]
	public float zoomDulation2 = 0.1f;
	[UnityEngine.Header("マウスホイールでのズーム量")]
	public float mouseWheelZoomScale = 1.0f;

	void Awake() {
		scrollView = Util.FindAndGetComponent<UIScrollView>( gameObject, "ScrollView", true );
		bgParent = Util.Find( gameObject, "BGParent", true );
		// The focus updater must be on the same GameObject, and that component in turn requires
		// PRStage.
		updateFocusPrayerBoxPoint = Util.GetComponent<PRUpdateFocusPrayerBoxPoint>( gameObject, true );
	}

	public void SetCurrentPage( PRPage srcpage ) {
		// Zoom carries over from the page being replaced, so only the first page shown on this
		// stage starts at firstZoomScale.
		var zoomscale = firstZoomScale;
		if( currentPageFG != null ) {
			zoomscale = currentPageFG.GetZoomScale();
			Destroy( currentPageFG.gameObject );
			currentPageFG = null;
		}
		Util.DestroyAllChildren(bgParent);

		srcpage.gameObject.SetActive(true);
		// currentPageFG is already null here, so this only clears the stored focus without
		// touching any box, and it raises onFocusChanged if a box was focused.
		updateFocusPrayerBoxPoint.SetFocusPrayerBoxPoint(null);
		var page = srcpage.PageDuplicate();
		currentPageFG = page.pageFG;
		Util.AddChildKeepLocalParam( scrollView.gameObject, currentPageFG.gameObject );
		Util.AddChildKeepLocalParam( bgParent, page.pageBG.gameObject );
		currentPageFG.SetZoomScale( zoomscale );

		// Drops spring and leftover momentum so scroll motion on the old page does not carry into
		// the new one.
		scrollView.DisableSpring();
		scrollView.currentMomentum = UnityEngine.Vector3.zero;

		// The duplicate's root is destroyed only after its FG and BG have been attached under the
		// scroll view and bgParent.
		Destroy(page.gameObject);

		srcpage.gameObject.SetActive(false);
	}

	public void ResetScrollValue() {
		scrollView.panel.clipOffset = UnityEngine.Vector2.zero;
		scrollView.panel.transform.localPosition = UnityEngine.Vector3.zero;
	}

	public void Clear() {
		if( currentPageFG != null ) {
			UnityEngine.Object.Destroy( currentPageFG.gameObject );
			currentPageFG = null;
		}
	}

	public PRPageFG currentPageFG { get; private set; }

	public void OnSelectEpisodeBox(int episodeid) {
		if( onSelectEpisodeBox != null ) {
			onSelectEpisodeBox( episodeid );
		}
	}

	public void OnSelectPrayerBox( PRPrayerBoxPoint box ) {
		box.CenterOn();
		if( onPrayerDetail != null ) {
			onPrayerDetail( box.prayerInfo );
		}
	}

	public void OnZoomScroll(float delta) {
		if( onMouseWheelZoom != null ) {
			onMouseWheelZoom( mouseWheelZoomScale * delta );
		}
	}

	/// <summary>
	/// スロットページ上の位置
	/// </summary>
	public UnityEngine.Vector2 focusPosition {
		get {
			if( currentPageFG == null || scrollView == null || scrollView.panel == null ) {
				return UnityEngine.Vector2.zero;
			}
			// The panel offset is in scaled units, so dividing by the FG scale and negating gives
			// page units. For example, a panel at (-200, 100) with scale 2 gives (100, -50).
			var fgscale = (UnityEngine.Vector2)currentPageFG.transform.localScale;
			var panelpos = (UnityEngine.Vector2)scrollView.panel.transform.localPosition;
			panelpos.x = panelpos.x / fgscale.x;
			panelpos.y = panelpos.y / fgscale.y;

			return -panelpos;
		}
		set {
			if( currentPageFG == null || scrollView == null || scrollView.panel == null ) {
				return;
			}

			scrollView.DisableSpring();
			scrollView.currentMomentum = UnityEngine.Vector3.zero;

			var fgscale = (UnityEngine.Vector2)currentPageFG.transform.localScale;
			UnityEngine.Vector2 panelpos;
			// Inverse of the getter: page point (100, -50) at scale 2 puts the panel at (-200,
			// 100).
			panelpos.x = value.x * fgscale.x;
			panelpos.y = value.y * fgscale.y;
			scrollView.panel.transform.localPosition = -panelpos;
		}
	}

	public void Zoom(float scale) {
		if( currentPageFG == null ) {
			return;
		}

		// The saved page point is written back through the setter in the animation callback, which
		// rescales it by the page's scale at that moment.
		var pos = focusPosition;
		currentPageFG.ZoomAnimation(scale, zoomDulation1, zoomDulation2, ()=> {
			focusPosition = pos;
		});
	}

	public PRUpdateFocusPrayerBoxPoint updateFocusPrayerBoxPoint { get; private set; }
}

} // Game
