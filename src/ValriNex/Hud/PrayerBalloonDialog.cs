/*
 * Shows a prayer speech balloon anchored to a transform under a dialog parent. Show stores the end
 * callback, the anchor and the parent, and sets the message variant on both the left and right
 * balloon items. AdjustPosition then reparents this object, converts the anchor into the parent's
 * local space and, if the right balloon crosses the right edge, switches to the left balloon and
 * measures the shift again. OnDialogHideAnimationStart runs the end callback at most once, and
 * HideAndDestroy clears the callback first, so that path does not run it.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Hud
{
	/// <summary>
	/// 祈り吹きだし.
	/// </summary>
	[RequireComponent (typeof(Dialog))]
	public class  PrayerBalloonDialog : MonoBehaviour { 
		private Dialog dialog = null;
		private PrayerBalloonItem itemL;
		private PrayerBalloonItem itemR;
		private DialogHideTimer dialogHideTimer = null;
		private Action endAction = null;
		private Transform anchorTransform = null;
		DialogParent dialogParent = null;
		UIRoot mUIRoot = null;

		public enum MessageType{
			None,
			Normal,
			Glad,
			Alert,
		}

		void Awake () {
			dialogHideTimer = Util.GetComponent<DialogHideTimer>(gameObject, false);
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			itemL = Util.FindAndGetComponent<PrayerBalloonItem>(gameObject, "BalloonL", true);
			itemR = Util.FindAndGetComponent<PrayerBalloonItem>(gameObject, "BalloonR", true);
		}

		void OnDialogHideAnimationStart() {
			if(endAction != null){
				// The callback is cleared before it is invoked, so it fires at most once even if
				// the handler leads to another hide notification.
				Action handler = endAction;
				endAction = null;
				handler();
			}
		}
		
		public void Show(DialogParent dialogparent, Transform anchortransform, MessageType type, Action end){
			endAction = end;
			anchorTransform = anchortransform;
			dialogParent = dialogparent;
			// The right balloon is the default, and AdjustPosition flips to the left one only when
			// the right one overflows.
			itemL.gameObject.SetActive(false);
			itemR.gameObject.SetActive(true);
			// Both items get the type, so whichever side ends up active already shows the matching
			// variant.
			itemL.SetMessageType(type);
			itemR.SetMessageType(type);
			AdjustPosition();

			dialog.Show(dialogparent);
		}

		public void HideAndDestroy(){
			endAction = null;
			dialog.HideAndDestroy();
		}

		public void ResetHideTimer(){
			if(dialogHideTimer != null){
				dialogHideTimer.ResetTimer();
			}
		}

		private void AdjustPosition(){
			// Without a parent, the balloon is neither reparented nor moved.
			if(dialogParent == null){
				return;
			}
			Util.AddChildIdentity(dialogParent.gameObject, this.gameObject); 
			// Converts the anchor's world position into the parent's local space so that the
			// balloon sits over the anchor.
			var pos = dialogParent.transform.worldToLocalMatrix.MultiplyPoint3x4(anchorTransform.position);
			// The position is applied before measuring because AdjustRange measures the widget
			// bounds relative to the UI root at the current placement.
			transform.localPosition = pos;

			// 画面右端に収めるための移動
			Vector3 tPos = pos;
			// On a right-edge overflow, the left balloon is activated and the measurement is
			// redone from the unshifted position, because the left balloon's bounds differ from
			// the right one's.
			if( AdjustRange(ref tPos) ){
				itemL.gameObject.SetActive(true);
				itemR.gameObject.SetActive(false);
				tPos = pos;
				AdjustRange(ref tPos);
				transform.localPosition = tPos;
			}else{
				transform.localPosition = tPos;
			}
		}

		// 画面右端に収めるための移動
		private bool AdjustRange(ref Vector3 pos){
			// UIRootは(640 x 960)で、 XがY方向中央に来ているのでそのまま使える
			const float mRealMaxX = 568f;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (uiRoot.transform, this.transform);
			// For example, if the bounds reach x = 600, pos.x moves left by 32 and true is
			// returned, which tells the caller to swap balloons.
			if( mRealMaxX < bounds.max.x ){
				pos.x -= bounds.max.x - mRealMaxX;
				return true;
			}else if( bounds.min.x + pos.x < 0  ){
				pos.x -= bounds.min.x;
			}
			return false;
		}

		private UIRoot uiRoot{
			get{
				// The UIRoot is looked up in the parents on first use and then cached.
				if(mUIRoot == null ){
					mUIRoot = Util.GetComponentInParent<UIRoot>(gameObject, false);
				}
				return mUIRoot;
			}
		}

		/// <summary>
		/// Makes the dialog.
		/// </summary>
		/// <returns>The dialog.</returns>
		public static PrayerBalloonDialog MakeDialog () {

			var go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Quest/PrayerBalloonDialog");

			return Util.GetComponent<PrayerBalloonDialog>(go);
		}

	}
}
