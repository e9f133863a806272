using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// タッチポイントと当たり判定を対応させる
	/// </summary>
	public class DotGridSliderThumb : MonoBehaviour {
		public DotGrid mDotGrid;
		public DotGrid dotGrid
		{
			get
			{
				if( mDotGrid == null )
					mDotGrid = Util.GetComponentFromParent<DotGrid>(gameObject, false);
				return mDotGrid;
			}
		}
		
		/// <summary>
		/// Update is called once every frame.
		/// </summary>
		void Update ()
		{
			// The collider follows the bar's value rather than the raw touch, so it stays on the
			// clamped thumb.
			if( dotGrid == null )
				return;
				
			// タッチイベントを受け取る当たり判定を常にタッチした位置にする
			transform.position = dotGrid.scrollRatioWorldPosition;
		}
	}
} // Game
