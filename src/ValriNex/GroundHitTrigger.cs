using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// A trigger that reports when it touches the ground layer (a bullet hitting the ground).
	/// </summary>
	public class GroundHitTrigger : MonoBehaviour {

		public event System.Action<GroundHitTrigger> onHitGround;

		void OnTriggerEnter2D(Collider2D c){
			if(c.gameObject.layer != ActionLayer.actionGroundLayer){
				return;
			}
			if(onHitGround != null){
				onHitGround(this);
			}
		}
	}
}
