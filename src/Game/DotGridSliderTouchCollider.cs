/*
 * Each frame moves this object onto the DotGrid's raw touch position on the bar, so
 * ScrollBarFGOverlapRatio can use the BoxCollider here as the touch area.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class DotGridSliderTouchCollider : MonoBehaviour
	{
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

		// Update is called once per frame
		void Update ()
		{
			if( dotGrid == null )
				return;
				
			// タッチイベントを受け取る当たり判定を常にタッチした位置にする
			transform.position = dotGrid.ratioWorldPosition;
		}

	}
}
