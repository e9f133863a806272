/*
 * At Start, gives its object's 2D collider the shared Ground physics material loaded from
 * Resources, and skips objects without a collider. The category string is filled in by
 * GroundPropertyParent.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// 地面プロパティ
	/// </summary>
	public class GroundProperty : MonoBehaviour {
		
		//地面効果の種類(石、芝生、など)
		public string groundEffectCategory;

		void Start(){
			//地面レイヤーに地面効果を取った摩擦の物理マテリアルをセットする
			SetColliderPhysicMaterial();
		}

		private void SetColliderPhysicMaterial(){
			if(collider2D == null){
				return;
			}
			collider2D.sharedMaterial = Util.ResourceLoad<PhysicsMaterial2D>("ActionPart/PhysicMaterial/Ground", true);
		}
	}
}
