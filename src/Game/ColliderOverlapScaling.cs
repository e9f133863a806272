/*
 * Scales this object from 1 up to maxScale according to the overlapRatio of the
 * ScrollBarFGOverlapRatio on the same object. Each frame it eases toward that target and turns the
 * current scale into a widget depth.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// オブジェクト同士が重なったときに大きくする
	/// </summary>
	public class ColliderOverlapScaling : MonoBehaviour {
		[Header("最大スケール値")]
		public float maxScale=4;
		[Header("スケーリング速度")]
		public float scalingDelta=10;
		[Header("前後関係を変化させたときの最最大depth")]
		public int maxWidgetDepth=100;
		[Header("前後関係を変化させたときの最小depth")]
		public int minWidgetDepth=0;

		ScrollBarFGOverlapRatio overlapRatio;
		float nowScale;
		
		void Awake()
		{
			overlapRatio = Util.GetComponent<ScrollBarFGOverlapRatio>( gameObject, true );

			nowScale = 1;
		}
		
		void Update () 
		{			
			float targetScale = 1 + (maxScale - 1) * overlapRatio.overlapRatio;

			// Each frame the scale closes a deltaTime*scalingDelta share of the gap to the target.
			// At 60 fps with scalingDelta 10, that is about a sixth of the gap.
			nowScale = nowScale + (Time.deltaTime * (targetScale-nowScale) * scalingDelta);

			transform.localScale = Vector3.one * nowScale;

			PanelUtil.SetStartAtWidgetDepth( gameObject, CalcDepthFromNowScale( nowScale ) );
		}

		public int CalcDepthFromNowScale( float scale )
		{
			if (maxScale-1f == 0) {
				return 0;
			}

			// Scale 1 maps to minWidgetDepth and maxScale maps to maxWidgetDepth; with maxScale 4
			// and depths 0 to 100, a scale of 2.5 gives depth 50.
			return (int)( ( maxWidgetDepth - minWidgetDepth ) * ( scale - 1f ) / ( maxScale- 1f ) + minWidgetDepth );
		}
	}
}
