/*
 * Spreads the child cells evenly across the width of a UIWidget and turns a touch on that bar into
 * a ratio. Press and Drag, forwarded by DotGridSliderDrag, project the current NGUI touch onto the
 * bar, store the result in touchRatio and push it into the UIProgressBar. The ratio runs from the
 * centre of the first cell (0) to the centre of the last (1). The thumb and touch-collider scripts
 * read it back as world positions, and onPress fires only when the pressed state changes.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// スライダーバー用ternendx そのままだと使えないので改変版
	/// </summary>
	[RequireComponent( typeof(UIProgressBar) ) ]
	public class DotGrid : MonoBehaviour {
		UIProgressBar mProgressBar;
		UIWidget mWidget;
		bool pressFlg;
		public System.Action<bool> onPress;

		/// <summary>
		/// 実行するとバー開始位置~終わり位置に均等にならべる
		/// シーン上をのぞくと試せる //タグ[ContextMenu("Reposition")]
		/// </summary>
		[ContextMenu("Reposition")]
		public void Reposition()
		{
			if (transform.childCount <= 0 || widget == null) return;
			float left = leftCenter.x;
			float right = rightCenter.x;
			// With edges at -100 and 100 and four children, cell is 50 and the children land at x
			// -75, -25, 25 and 75; only x is changed.
			float cell = (right - left) / transform.childCount;
			float x = left + cell * 0.5f;

			for (int i = 0; i < transform.childCount; ++i)
			{
				Vector3 pos = transform.GetChild(i).localPosition;
				pos.x = x;
				transform.GetChild(i).localPosition = pos;
				x += cell;
			}
		}

		/// <summary>
		/// 全ての子供を削除
		/// </summary>
		public void Clear() 
		{
			Util.DestroyAllChildrenAndMoveRoot (gameObject);
		}

		public void AddItem( GameObject child )
		{
			Util.AddChildKeepLocalParam( gameObject, child );
		}

		/// <summary>
		/// Cached widget.
		/// </summary>
		public UIWidget widget
		{
			get
			{
				if (mWidget == null)
				{
					mWidget = gameObject.GetComponent<UIWidget>();
				}
				return mWidget;
			}
		}

		/// <summary>
		/// Cached progressbar
		/// </summary>
		public UIProgressBar progressBar
		{
			get
			{
				if (mProgressBar == null)
				{
					mProgressBar = gameObject.GetComponent<UIProgressBar>();
				}
				return mProgressBar;
			}
		}

		public void Press( bool press )
		{
			// touchPositionを更新したいのでここでも呼ぶ
			UpdateTouchPosition();
			
			// Because onPress fires only on a change, repeated Press(true) calls raise a single
			// event.
			if( pressFlg != press )
			{
				pressFlg = press;
				if( onPress != null )
					onPress( pressFlg );
			}
		}

		public void Drag()
		{
			UpdateTouchPosition();
		}

		/// <summary>
		/// タッチ位置を取得
		/// </summary>
		void UpdateTouchPosition()
		{
			// The plane lies in the bar's local XY plane. The ray reads UICamera.currentCamera and
			// currentTouch, so this runs from the press and drag handlers while a touch is
			// current.
			Plane xy = new Plane(transform.rotation * Vector3.back, transform.position);
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist;
			if (xy.Raycast(ray, out dist))
			{
				// インターフェイスのタッチ位置
				Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint3x4 (ray.GetPoint(dist));
				// With cell centres at -75 and 75, a touch at local x 0 gives 0.5, and touches
				// beyond the end centres give values outside 0 to 1.
				this.touchRatio = (localPos.x-leftScroll.x)/(rightScroll.x - leftScroll.x);

				if( this.progressBar != null )
					this.progressBar.value = this.touchRatio;
			}
		}

		/// <summary>
		/// タッチ位置 0~1
		/// </summary>
		/// <value>The touch ratio.</value>
		public float touchRatio { get; private set; }

		public float scrollRatio
		{
			get
			{
				if( progressBar == null )
					return 0;
				
				return progressBar.value;
			}
		}

		/// <summary>
		/// バーに表示しているつまみのpositionを返す
		/// </summary>
		/// <value>The scroll position.</value>
		public Vector3 scrollRatioWorldPosition
		{
			get
			{
				// This follows the progress bar's value, while ratioWorldPosition uses touchRatio
				// directly.
				return transform.localToWorldMatrix.MultiplyPoint3x4( (rightScroll - leftScroll) * scrollRatio + leftScroll );
			}
		}

		/// <summary>
		/// バー上のタッチ位置のpositionを返す
		/// </summary>
		/// <value>The scroll position.</value>
		public Vector3 ratioWorldPosition
		{
			get
			{
				return transform.localToWorldMatrix.MultiplyPoint3x4( (rightScroll - leftScroll) * touchRatio + leftScroll );
			}
		}

		/// <summary>
		/// ProgressBarで移動できる右の端にあるつまみの中心
		/// </summary>
		/// <value>The right scroll.</value>
		public Vector3 rightScroll
		{
			get
			{
				return rightCenter - new Vector3(cellWidth * 0.5f,0);
			}
		}

		/// <summary>
		/// ProgressBarで移動できる左の端にあるつまみの中心
		/// </summary>
		/// <value>The left scroll.</value>
		public Vector3 leftScroll
		{
			get
			{
				return leftCenter + new Vector3(cellWidth * 0.5f,0);
			}
		}

		/// <summary>
		/// つまみの幅
		/// </summary>
		/// <value>The width of the cell.</value>
		public float cellWidth
		{
			get
			{
				// With no children the width is 0, so leftScroll and rightScroll fall back to the
				// widget's own edges.
				if (transform.childCount <= 0)
					return 0;
				return (rightCenter.x - leftCenter.x)/transform.childCount;
			}
		}

		/// <summary>
		/// バーの絵の右端
		/// </summary>
		/// <value>The right center.</value>
		public Vector3 rightCenter
		{ 
			get
			{
				return widget.GetSides (transform)[2];
			}
		}

		/// <summary>
		/// バーの絵の左端
		/// </summary>
		/// <value>The left center.</value>
		public Vector3 leftCenter
		{ 
			get
			{
				return widget.GetSides (transform)[0];
			}
		}
	}

} // Game
