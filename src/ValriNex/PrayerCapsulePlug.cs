/*
 * Drops a prayer capsule at an enemy's head. The position and the prayer info, which also serves
 * as the key, are read from the enemy when the plug is constructed, not when it starts. StartMain
 * creates, places, connects and moves the capsule. The capsule's own onEnd ends the plug, and
 * EndMain then destroys its GameObject.
 */
using System;
using UnityEngine;

namespace ValriNex {
	public class PrayerCapsulePlug : StageItemPlug {
			
		Vector2 initialPosition;
		PrayerInfo prayerInfo;
		PrayerCapsule prayerCapsule;

		public PrayerCapsulePlug (EnemyPlug enemyplug) : base ()
		{
			initialPosition = enemyplug.enemyFigure.GetPivotPosition (FigurePivot.HeadCenter);
			prayerInfo = enemyplug.enemyInfo.candidatePrayerInfo;
			SetKeyObject (prayerInfo);
		}

		public override StageItem stageItem {
			get {
				return prayerCapsule;
			}
		}

		protected override void StartMain ()
		{
			prayerCapsule = Service.serviceAsset.stageItemMaker.MakePrayerCapsule ();
			Context.segment.itemParent.AddPrayerCapsule (prayerCapsule, initialPosition);
			prayerCapsule.gameObject.SetActive (true);

			plugConnection.Connect (prayerCapsule);
			prayerCapsule.MoveStart ();
			prayerCapsule.onEnd += OnEnd;
		}

		protected override void EndMain ()
		{
			prayerCapsule.MoveEnd ();
			prayerCapsule.gameObject.SetActive (false);
			UnityEngine.Object.Destroy (prayerCapsule.gameObject);
		}

		void OnEnd ()
		{
			End ();
		}
	}
}
