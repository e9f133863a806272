/*
 * A Feature of type Jumpable whose wayGroup supplies the jump targets: waypoint 1 is the midpoint,
 * and the landing is waypoint 2 for side L or waypoint 0 for side R. Any other side logs an error
 * and gives null, and forwardFacing is side flipped.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	//ジャンプ台としての働きを持つ
	public class FeatureJumpable : Feature {

		[Header("左側のジャンプ可能領域ならL,右側ならR")]
		public Facing side = Facing.L;

		public FeatureJumpable () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.Jumpable;
		}

		public Facing forwardFacing{
			get{ return ActionUtil.Flip(side); }
		}

		//中間地点
		public Transform jumpTarget1{
			get{ return wayGroup.WayPointAt(1).transform; }
		}

		//終着地点
		public Transform jumpTarget2{
			get{
				if(side == Facing.L){
					return wayGroup.WayPointAt(2).transform;
				}else if(side == Facing.R){
					return wayGroup.WayPointAt(0).transform;
				}
				Log.Error("side:{0}", side);
				return null;
			}
		}
	}
}
