/*
 * A Feature of type ItemSpawnPosition. CalcSpawnPosition draws RandomRangeFloat(-0.5, 0.5) per
 * axis, scales it by the box collider size, adds the box center and converts that local point to
 * world space.
 */
using UnityEngine;

namespace ValriNex{
	public class FeatureItemSpawnPosition : Feature {

		public FeatureItemSpawnPosition(){}

		public override FeatureType GetFeatureType ()
		{
			return FeatureType.ItemSpawnPosition;
		}

		public Vector3 CalcSpawnPosition(){
			Vector2 size = boxCollider2D.size;
			Vector3 localCenter = new Vector3(ActionUtil.RandomRangeFloat(-0.5f, 0.5f) * size.x, ActionUtil.RandomRangeFloat(-0.5f, 0.5f) * size.y, 0f) + (Vector3)boxCollider2D.center;
			return transform.localToWorldMatrix.MultiplyPoint3x4(localCenter);
		}
	}
}
