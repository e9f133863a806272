/*
 * Forwards NGUI press and drag events on this object to the DotGrid found among its parents, which
 * then updates the touch ratio; events are dropped when no DotGrid is found.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// タッチイベント
	/// </summary>
	public class DotGridSliderDrag : MonoBehaviour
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

		void OnPress(bool pressed)
		{
			if( dotGrid == null )
				return;
			
			dotGrid.Press( pressed );
		}

		void OnDrag(Vector2 delta)
		{
			// タッチ中の場合、常にこちらが呼ばれる
			if( dotGrid == null )
				return;
			
			dotGrid.Drag();
		}

	}
} // Game
