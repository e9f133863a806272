/*
 * Measures each frame how closely the touch collider overlaps this widget horizontally and
 * publishes the result as overlapRatio, which ColliderOverlapScaling turns into a scale. The
 * widget's bounds are captured at Start and on Reset, so Reset has to be called again after the
 * widget moves. With scrollBarTouchOnly set, the ratio stays 0 unless the DotGrid reports a press.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// スクロールバーからはみ出ている割合
	/// 0: 何かに重なってる
	/// 1: 完全に外にはみ出ている
	/// </summary>
	public class ScrollBarFGOverlapRatio : MonoBehaviour {
		public DotGrid mDotGrid;

		public DotGrid dotGrid
		{
			get
			{
				if( mDotGrid == null )
					mDotGrid = Util.GetComponentInParent<DotGrid>(gameObject, false);
				return mDotGrid;
			}
		}
		public DotGridSliderTouchCollider touchCollider;
		Bounds dotBounds;
		[Header("スクロールバーにタッチしているときだけ大きくする")]
		public bool scrollBarTouchOnly;
		bool scrollBarTouchFlg;
		
		void Start()
		{
			dotGrid.onPress += OnScrollBarPress;
			Reset();
		}

		void OnScrollBarPress( bool pressed )
		{
			scrollBarTouchFlg = pressed;
		}

		public void Reset()
		{
			dotBounds = NGUIMath.CalculateAbsoluteWidgetBounds (transform);
			overlapRatio = 0;
		}

		public bool isOverlap {get;private set;}
		public float overlapRatio {get;private set;}
		
		void Update ()
		{
			if( touchCollider == null )
				return;

			// タッチ位置を当たり判定とすることでオブジェクトのずれを軽減する
			Bounds touchBounds = Util.GetComponent<BoxCollider>(touchCollider.gameObject, true).bounds;

			if( dotBounds.Intersects( touchBounds ) )
			{
				if( scrollBarTouchOnly == false || scrollBarTouchFlg )
				{
					// ローカルで判定したいので親の行列を逆行列を掛ける
					Matrix4x4 mat = transform.parent.worldToLocalMatrix;
					Vector3 dotCenter = mat.MultiplyPoint3x4( dotBounds.center );
					Vector3 touchCenter = mat.MultiplyPoint3x4( touchBounds.center );
					Vector3 totalSize = mat.MultiplyVector( touchBounds.size + dotBounds.size );
					// Compared in the parent's space, the ratio is 1 when the centres meet and 0
					// once their x gap reaches half the summed widths; widths 2 and 2 with a gap
					// of 1 give 0.5.
					overlapRatio = 1 - Mathf.Abs( touchCenter.x - dotCenter.x ) / ( totalSize.x * 0.5f );

					overlapRatio = Util.Clamp( overlapRatio, 0, 1 );
					isOverlap = true;
				}
				else
				{
					overlapRatio = 0;
					isOverlap = false;
				}
			}
			else
			{
				overlapRatio = 0;
				isOverlap = false;
			}
		}
	}
} //Game
