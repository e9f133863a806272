/*
 * Acts as a fighter's weapon hitbox: it starts inactive, and when its trigger overlaps a weak
 * point it sends the hit to the owning fighter figure according to the weak point's stage item
 * type. The fighter figure and the box collider are both looked up on first access and cached.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
	public class FighterPhysicWeapon : FigurePhysicWeapon {
		private	FighterFigure	mFighterFigure;
		private	BoxCollider2D	mBoxCollider2D;
		//----------------------------------------
		public FighterPhysicWeapon() {
		}
		//------------------------------------------------------------------------------------
		private void Awake() {
			// Disabled as soon as it wakes, so the weapon hits nothing until other code activates
			// it.
			gameObject.SetActive( false );
		}
		//------------------------------------------------------------------------------------
		public FighterFigure	fighterFigure {
			get {
				if( mFighterFigure == null ) {
					// Found once by searching up the parent hierarchy, then reused for later hits.
					mFighterFigure = Util.GetComponentInParent<FighterFigure>( gameObject, true );
				}
				return	mFighterFigure;
			}
		}
		//------------------------------------------------------------------------------------
		public override BoxCollider2D	boxCollider2D {
			get {
				if( mBoxCollider2D == null ) {
					mBoxCollider2D = Util.GetComponent<BoxCollider2D>( gameObject, true );
				}
				return	mBoxCollider2D;
			}
		}
		//------------------------------------------------------------------------------------
		private void OnTriggerEnter2D( Collider2D collider ) {
			// Colliders without a weak point are ignored.
			StageItemWeakPoint	weakPoint = Util.GetComponent<StageItemWeakPoint>( collider.gameObject, false );
			if( weakPoint != null ) {
				StageItemType	type = weakPoint.stageItem.stageItemType;
				if( type == StageItemType.EnemyFigure ) {
					Log.Assert( weakPoint.stageItem as EnemyFigure != null );
					fighterFigure.OnAttackEnemyFromFighterWeapon( weakPoint.stageItem as EnemyFigure );
				} 
				// SkullTower and Rock both count as crash items.
				if( type == StageItemType.SkullTower || type == StageItemType.Rock ) {
					Log.Assert( weakPoint.stageItem as CrashItem != null );
					fighterFigure.OnAttackCrashItemFromFighterWeapon( weakPoint.stageItem as CrashItem );
				}
			}
		}
	}

}
