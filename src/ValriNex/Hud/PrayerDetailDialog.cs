/*
 * Shows a prayer's detail panel at a given local position: the explanation on a right or left
 * balloon, the matter icon and the character image. Show uses the right explanation unless the
 * panel would cross the right edge, in which case it shifts the panel and uses the left one. When
 * tapping is enabled, a touch panel and an image collider are activated, and a 3 s timer closes
 * the dialog through the tap handler. Closing by tap or timer raises onEnd, while HideAndDestroy
 * clears onEnd and the timer first.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Hud
{
	/// <summary>
	/// お祈り説明画面.
	/// </summary>
	[RequireComponent (typeof(Dialog))]
	public class PrayerDetailDialog : MonoBehaviour
	{
		/// <summary>
		/// Seconds before the dialog closes by itself when tapping is enabled.
		/// </summary>
		private const float ShowSecond = 3f; 

		private Dialog dialog = null;
		private GameObject prayerDetail;
		private CharacterImage charaImage;
		private PrayerDetailExplain detailExplainR;
		private PrayerDetailExplain detailExplainL;
		private MatterIcon matterIcon;
		private float showStartTime;
		private TouchColliderPanel touchColliderPanel;
		private WaitTimerSecond waitTimer;
		private GameObject imageCollider;

		public event Action onEnd;
		public event Action onTouchImage;
		
		/// <summary>
		/// Seconds since the latest Show, measured in unscaled real time.
		/// </summary>
		public float showProgressTime{
			get{ return Time.realtimeSinceStartup - showStartTime;}
		}
		
		void Awake () {
			waitTimer = new WaitTimerSecond ();
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			prayerDetail = Util.Find(gameObject, "PrayerDetail");
			matterIcon = Util.FindAndGetComponent<MatterIcon>(gameObject, "Uru");
			charaImage = Util.FindAndGetComponent<CharacterImage>(gameObject, "CharaImage");
			detailExplainR = Util.FindAndGetComponent<PrayerDetailExplain>(gameObject, "Detail_R");
			detailExplainL = Util.FindAndGetComponent<PrayerDetailExplain>(gameObject, "Detail_L");
			touchColliderPanel = TouchColliderPanel.Make(gameObject, PanelUtil.UnusedPrevPanelDepth(gameObject));
			// The touch panel is created hidden and is activated only by Show when tapping is
			// enabled.
			touchColliderPanel.gameObject.SetActive(false);
			touchColliderPanel.onClick += OnClickColliderPanel;
			imageCollider = Util.Find(gameObject, "ImageCollider");
			UIEventListener.Get(imageCollider).onClick += OnClickImageCollider;
			imageCollider.SetActive(false);
		}

		void OnDestroy () {
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}

		public void Show(DialogParent dialogparent, Vector3 pos, PrayerInfo info, bool enabletap, CharacterDataMaker maker){
			showStartTime = Time.realtimeSinceStartup;
			detailExplainL.gameObject.SetActive(false);
			detailExplainR.gameObject.SetActive(true);
			// ダイアログの表示範囲を調べ範囲外へは移動させない(超えていたら左吹きだしに)
			Vector3 tpos = pos;
			// The right explanation is measured first; on overflow, the left one is activated and
			// the shift is recomputed from the original position.
			if( AdjustRange(ref tpos) ){
				detailExplainL.gameObject.SetActive(true);
				detailExplainR.gameObject.SetActive(false);
				tpos = pos;
				AdjustRange(ref tpos);
				detailExplainL.SetPrayerInfo(info);
			}else{
				detailExplainR.SetPrayerInfo(info);
			}
			transform.localPosition = tpos;
			matterIcon.SetMatterType(info.matterType);
			charaImage.SetPrayerIcon(maker, info);

			// These three children are hidden on every Show, whatever the tap setting.
			Util.Find(gameObject, "CLICK").SetActive(false);
			Util.Find(gameObject, "TAP").SetActive(false);
			Util.Find(gameObject, "SelectEdgeLine").SetActive(false);
			if(enabletap){
				touchColliderPanel.gameObject.SetActive(true);
				imageCollider.SetActive(true);
				waitTimer.Clear ();
				// The auto-close goes through the same handler as a tap, so onEnd is raised either
				// way; the Clear above stops a timer left by an earlier Show.
				waitTimer.Start(ShowSecond, (int _n) =>{
					OnClickColliderPanel();
				});
			}

			dialog.Show(dialogparent);
		}


		public void HideAndDestroy() {
			waitTimer.Clear ();
			onEnd = null;
			dialog.HideAndDestroy();
		}

		// UILabel.CalculateBoundsAndTransformCorners　が200回/2000fでメモリが増えるのでこれを使わないように変更
		bool AdjustRange(ref Vector3 pos){
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(prayerDetail.transform);
			// For example, bounds.max.x = 300 at pos.x = 900 gives 1200 > 1136, so pos.x moves
			// left by 64 to 836 and true is returned.
			if(1136f < bounds.max.x + pos.x){
				pos.x -= bounds.max.x + pos.x - 1136f;
				return true;
			}else if(bounds.min.x + pos.x < 0f ){
				// For example, bounds.min.x = -50 at pos.x = 20 gives -30, so pos.x becomes 50 and
				// the left edge lands at 0.
				pos.x -= bounds.min.x + pos.x;	
			}
			return false;
		}

		void OnClickColliderPanel(){
			// Clearing the timer means a tap before 3 s prevents the timer from closing the dialog
			// a second time.
			waitTimer.Clear ();
			dialog.HideAndDestroy();
			if(onEnd != null){
				onEnd();
			}
		}

		void OnClickImageCollider(GameObject go) {
			if(onTouchImage != null){
				onTouchImage();
			}
		}

		/// <summary>
		/// プレハブダイアログを作る
		/// </summary>
		/// <returns>The dialog.</returns>
		public static PrayerDetailDialog MakeDialog () {

			var go = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Quest/PrayerDetailDialog" );

			return Util.GetComponent<PrayerDetailDialog>(go);
		}
	}
}
