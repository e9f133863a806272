/*
 * Ship created from one of two prefabs chosen by ShipType. Its Animator "state" integer switches
 * between 1 for wait and 2 for alert, and Clear returns it to wait.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class FlyingShip : MonoBehaviour {

		public ShipType shipType{ get; private set; }
		
		Animator animator;
		
		void Awake () {
			animator = Util.GetComponent<Animator>(gameObject);
		}

		public void Clear(){
			WaitAnimation();
		}

		public void AlertAnimation(){
			// Skipped while inactive in the hierarchy, so the Animator parameter is not set on a
			// disabled object.
			if(!gameObject.activeInHierarchy){ return; }

			animator.SetInteger("state",2);
		}

		public void WaitAnimation(){
			if(!gameObject.activeInHierarchy){ return; }

			animator.SetInteger("state",1);
		}

		public static FlyingShip MakeFlyingShip(ShipType shiptype){
			string path = string.Empty;
			switch(shiptype){
				case ShipType.Normal:
					path = "ActionPart/Prefab/Gacha/FlyingShipNormal";
					break;
				case ShipType.Flag:
					path = "ActionPart/Prefab/Gacha/FlyingShipRare";
					break;
				// An unknown type logs an error and returns null, so callers must check the
				// result.
				default:
					Log.Error("type:{0}",shiptype);
					return null;
			}

			GameObject goResource = Util.ResourceInstantiate<GameObject>(path);
			FlyingShip flyingShip = Util.GetComponent<FlyingShip>(goResource);
			flyingShip.shipType = shiptype;
			return flyingShip;
		}
	}
}
