/*
 * Frame around the prayer scroll list that keeps the GRScrollView and the GRDotSlider in step and
 * blocks input with a collider when needed. The collider is active while either the outside block
 * flag or the animation flag is set, so ending the animation does not unblock a frame the caller
 * blocked. Selection changes push the whole selected list to the slider. Movement of the view or
 * the slider hides the entries' select items until both stop. ReadyScrollAnimation hides the
 * slider and blocks input; StartScrollAnimation plays the reveal and restores both when it ends.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class GRScrollFrame : MonoBehaviour 
	{
		private GameObject		goBlockCollider;
		private GRDotSlider		dotSlider;	
		private bool			showBlockColliderFlg;		//操作禁止
		private bool			scrollAnimationFlg;
		
		[Header("スクロールバー非表示までの待ち時間")]
		public float			scrollBarHideWaitTime = 1f;

		void Awake()
		{
			goBlockCollider = Util.Find(gameObject, "GridScrollBlockCollider");
			goBlockCollider.SetActive(false);
			showBlockColliderFlg = false;
			scrollAnimationFlg = false;

			grScrollView = Util.FindAndGetComponent<GRScrollView>(gameObject, "GridScrollView");
			grScrollView.onChangeSelectedPrayer += OnChangeSelectedPrayer;

			dotSlider = Util.FindAndGetComponent<GRDotSlider>(gameObject, "DotSlider");

			grScrollView.onMoveScrollView += OnMoveScrollView;
			dotSlider.onMoveScrollBar += OnMoveScrollBar;
		}

		void Start()
		{
			grScrollView.ShowSelectItems(true);
		}

		public void SetPrayer(CharacterDataMaker maker, PrayerInfo[] prayers, PrayerRescueMode mode)
		{
			grScrollView.SetPrayer(maker, prayers, mode);
			dotSlider.SetPrayer(maker, prayers);
		}


		/// <summary>スクロールゲーム用</summary>
		public void SetSelectedPrayers(PrayerInfo [] prayers)
		{
			dotSlider.SetSelectedPrayers(prayers);
		}

		public void ReadyScrollAnimation()
		{
			//ドットスライダー非表示
			goBlockCollider.SetActive(true);
			dotSlider.ShowScrollBar(false);
			
			//セットを表示時用にずらす
			grScrollView.ReadyScrollAnimation();

		}

		/// <summary>セット表示演出を再生する</summary>
		[ContextMenu("StartScrollAnimation")]
		public void StartScrollAnimation()
		{
			// A flag is used instead of a direct SetActive, so the completion callback drops only
			// its own block and leaves SetShowBlockCollider's block in place.
			scrollAnimationFlg = true;
			UpdateBlockCollider();

			grScrollView.StartScrollAnimation(()=> {
				//ドットスライダー再表示
				dotSlider.ShowScrollBar(true);
				//ブロックコライダー解除
				scrollAnimationFlg = false;
				UpdateBlockCollider();
			});
		}

		/// <summary>とりあえず応急処置で</summary>
		public void Clear()
		{
			grScrollView.Clear();
		}

		//==================================================
		//property
		//==================================================

		public GRScrollView			grScrollView { get; private set; }

		/// <summary>操作的ブロックするかどうか</summary>
		public void SetShowBlockCollider(bool flg)
		{
			showBlockColliderFlg = flg;
			UpdateBlockCollider();
		}

		//==================================================
		//private method
		//==================================================

		/// <summary>スクロールバー更新</summary>
		public void UpdateSelectedPrayers()
		{
			// Reads selectedPrayerInfoList, which rebuilds from the entries only when it has been
			// marked dirty.
			dotSlider.SetSelectedPrayers(grScrollView.selectedPrayerInfoList.ToArray());
		}

		/// <summary>GRScrollViewの関数イベント登録のために中継する。</summary>
		private void OnChangeSelectedPrayer(bool flg, PrayerInfo info)
		{
			// Both arguments are ignored; the slider always gets the whole current selection.
			UpdateSelectedPrayers();
		}

		/// <summary>ブロックコライダー更新</summary>
		private void UpdateBlockCollider()
		{
			goBlockCollider.SetActive(showBlockColliderFlg || scrollAnimationFlg);
		}


		private void OnMoveScrollView(bool flg)
		{
			UpdateScrollViewItemHighlight();
		}

		private void OnMoveScrollBar(bool flg)
		{
			UpdateScrollViewItemHighlight();
		}

		/// <summary>ハイライト処理更新</summary>
		private void UpdateScrollViewItemHighlight()
		{
			// Items show only when neither the slider nor the view reports moving, e.g. a stopped
			// view with a dragging slider keeps them hidden.
			grScrollView.ShowSelectItems(! dotSlider.isScrollBarMoving && ! grScrollView.isScrollViewMoving);
		}
	}
}
