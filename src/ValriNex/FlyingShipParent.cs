/*
 * Holds at most one FlyingShip under its ShipLocalPos child. SetShip removes any ship found among
 * the children, then parents the new one, resets alpha to 1 and recollects sprite renderers so the
 * fader covers the new ship.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class FlyingShipParent : MonoBehaviour {
		
		public FlyingShip flyingShip{ get; private set; }
		
		Animator mAnimator;

		/// <summary>
		/// Looked up lazily so it works even before Awake has run.
		/// </summary>
		public Animator animator{
			get{
				if(mAnimator == null){
					mAnimator = Util.FindAndGetComponent<Animator>(gameObject,"ShipLocalPos");
				}
				return mAnimator;
			}
		}
		
		GameObject goShipLocalPos;
		SpriteRendererAlpha spriteRendererAlpha;

		void Awake () {
			spriteRendererAlpha = Util.AddComponentIfNotExist<SpriteRendererAlpha>(gameObject);
			goShipLocalPos = Util.Find(gameObject,"ShipLocalPos");
		}

		public void Clear(){
			ClearShip();
		}

		public void SetShip(FlyingShip ship){
			ClearShip();

			flyingShip = ship;
			if(ship != null){
				Util.AddChildIdentity(goShipLocalPos,flyingShip.gameObject);
				spriteRendererAlpha.alpha = 1;
				spriteRendererAlpha.CollectSpriteRenderer();
			}
		}

		public void ClearShip(){
			// Searches the children rather than relying on the flyingShip property. Unity's
			// Destroy takes effect at the end of the frame, so the old ship may still be a child
			// while the new one is added.
			FlyingShip existsShip = Util.GetCompontInChildren<FlyingShip>(gameObject,false);
			if(existsShip != null){
				Object.Destroy(existsShip.gameObject);
				existsShip = null;
			}
			flyingShip = null;
		}
	}
}
