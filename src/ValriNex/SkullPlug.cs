/*
 * Shows one skull at a crash item's way point. The SkullInfo is copied, so each plug has its own
 * key object. StartMain reports the catch to the logic first, then spawns, places and connects the
 * skull. The skull's end-of-animation event ends the plug, and EndMain destroys the skull.
 */
using System;
using UnityEngine;

namespace ValriNex {
	public class SkullPlug : StageItemPlug {

		public SkullPlug (WayGroupCrashItem crash, SkullInfo skullinfo) : base ()
		{
			stageWayPoint = crash.stageWayPoint;
			skullInfo = new SkullInfo (skullinfo);
			SetKeyObject (skullInfo);
		}

		public StageWayPoint stageWayPoint {
			get;
			private set;
		}

		public SkullInfo skullInfo {
			get;
			private set;
		}

		public override bool isAlive {
			get {
				return isActive;
			}
		}

		public Skull skullBox {
			get;
			private set;
		}

		public override StageItem stageItem {
			get {
				return skullBox;
			}
		}

		protected override void StartMain ()
		{
			Logic.request.CatchSkull (skullInfo);

			skullBox = Service.serviceAsset.stageItemMaker.MakeSkull (skullInfo.skullID);
			Context.segment.itemParent.AddSkull (skullBox, stageWayPoint.position);
			
			plugConnection.Connect (skullBox);
			skullBox.onEndAnimation += OnSkullCatch;
			skullBox.MoveStart ();
		}

		protected override void EndMain ()
		{
			skullBox.MoveEnd ();
			skullBox.gameObject.SetActive (false);
			UnityEngine.Object.Destroy (skullBox.gameObject);
			skullBox = null;
		}

		void OnSkullCatch ()
		{
			// The event can arrive after the plug has already ended; ending twice is skipped here.
			if (!isActive) {
				return;
			}
			End ();
		}
	}
}
