using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class GRDotSlider : MonoBehaviour
	{

		private Game.DotGrid dotGrid;

		private CloneChildItem cloneChildItem;

		public event Action<bool> onMoveScrollBar;

		// Use this for initialization
		void Start () {
			// The references are looked up in Start, or in SetPrayer if it is called before Start has run.
			this.dotGrid = Util.FindAndGetComponent<Game.DotGrid>(this.gameObject,"DotGrid",true);
			this.cloneChildItem = Util.FindAndGetComponent<CloneChildItem>(this.gameObject,"DotGrid",true);
		}

		public bool isScrollBarMoving { get; private set; }

		/// <summary>
		/// Sets the prayer.
		/// </summary>
		/// <param name="prayers">Prayers.</param>
		public void SetPrayer(CharacterDataMaker maker, PrayerInfo[] prayers) {
			
			// 3つ以下を指定された場合は消す
			if (prayers.Length <= 3) {
                this.gameObject.SetActive(false);
				return;
			}
			// 表示
			this.gameObject.SetActive(true);
			if (this.dotGrid == null || this.cloneChildItem == null) {
				this.dotGrid = Util.FindAndGetComponent<Game.DotGrid>(this.gameObject,"DotGrid",true);
				this.cloneChildItem = Util.FindAndGetComponent<CloneChildItem>(this.gameObject,"DotGrid",true);
			}

			// クリアして
			this.dotGrid.Clear();

			// One dot is created per prayer, in array order.
			for (int i = 0; i < prayers.Length; ++i) {

				// コピーを作って
				GameObject obj = this.cloneChildItem.CloneSourceItem();

				// 祈り人情報をセットして
				GRDot dot = Util.GetComponent<GRDot>(obj,true);
				dot.SetPrayerInfo(maker,prayers[i]);

				// アイテムとして適用
				this.dotGrid.AddItem(obj);
			}

			// 位置を調整
			this.dotGrid.Reposition();
		}

		/// <summary>
		/// Sets the selected prayers.
		/// </summary>
		/// <param name="prayers">Prayers.</param>
		public void SetSelectedPrayers(PrayerInfo[] prayers) {
			// No dots were made when SetPrayer hid the slider before Start ran.
			if (this.dotGrid == null) {
				return;
			}

			GRDot[] dots = this.dotGrid.GetComponentsInChildren<GRDot>();
			foreach (GRDot dot in dots) {
				// Matching is by reference, so the same PrayerInfo instances must be passed in.
				bool exist = Array.Exists(prayers,(_p) => {
					return _p == dot.prayerInfo;
				});
				dot.SetSelected(exist);
			}
		}

		/// <summary>
		/// スクロールバーを表示.
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		public void ShowScrollBar(bool flg) {

			FadeSetActive.Get(this.gameObject).SetActive(flg);
		}
	}
}
