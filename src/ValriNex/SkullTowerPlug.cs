/*
 * Runs a skull tower crash item. The first valid hit starts the tower's countdown. Every hit
 * spawns one SkullPlug per damagePerSkull boundary crossed, and the killing hit adds
 * lastSpawnCount more. The tower ends either through its down animation, with a cut-in shown, or
 * when the countdown expires and the timeout animation plays. The event camera is enabled for the
 * plug's lifetime.
 */
using UnityEngine;

namespace ValriNex {
	public class SkullTowerPlug : CrashItemPlug {

		bool startCountDownFlg;
		bool startTimeOutFlg;
		CrashItemInfo mCrashItemInfo;

		public SkullTowerPlug (WayGroupCrashItem crashitem) : base()
		{
			Prirerex.Log.Assert (crashitem != null);

			groupCrashItem = crashitem;
			mCrashItemInfo = Logic.request.AddCrashItem (groupCrashItem.crashItemID);

			SetKeyObject (crashItemInfo);
		}

		public WayGroupCrashItem groupCrashItem {
			get;
			private set;
		}

		public SkullTower skullTower {
			get;
			private set;
		}

		public override StageItem stageItem {
			get {
				return skullTower;
			}
		}

		public override CrashItem crashItem {
			get {
				return skullTower;
			}
		}

		public override CrashItemInfo crashItemInfo
		{
			get {
				return mCrashItemInfo;
			}
		}

		public override bool isAlive
		{
			get {
				// Turns false as soon as the countdown expires, even while the timeout animation
				// still plays.
				return isActive && crashItemInfo.hp > 0 && !startTimeOutFlg;
			}
		}
			
		public override WayPoint wrkPinWayPoint
		{
			get {
				return groupCrashItem.stageWayPoint.wayPoint;
			}
		}

		protected override void StartMain ()
		{
			startTimeOutFlg = false;
			startCountDownFlg = false;

			groupCrashItem.EventCameraEnabled (true);

			skullTower = Service.serviceAsset.stageItemMaker.MakeCrashItem (crashItemInfo.crashItemID) as SkullTower;
			skullTower.onDownEnd += OnDownEnd;
			Prirerex.Log.Assert (skullTower != null);
			Context.segment.itemParent.AddCrashItem (skullTower, groupCrashItem.stageWayPoint.position);

			plugConnection.Connect (skullTower);

			Logic.logicEvent.onDamage += OnLogicDamage;

			skullTower.MoveStart ();
		}

		protected override void EndMain ()
		{
			Logic.logicEvent.onDamage -= OnLogicDamage;

			skullTower.MoveEnd ();
			groupCrashItem.EventCameraEnabled (false);

			skullTower.onDownEnd -= OnDownEnd;
			skullTower = null;

			Logic.request.RemoveCrashItem (crashItemInfo);
		}

		void OnLogicDamage (Damage damage)
		{
			if (!isActive) {
				return;
			}
			if (damage.crashItemInfo == null || damage.crashItemInfo != crashItemInfo) {
				return;
			}

			CrashItemDamageActionInfo damageInfo = null;
			if (damage.reason == Damage.Reason.FighterToCrashItem) {
				FighterFigure fighterFigure = PlugCtl.Get ().GetFighterPlug (damage.fighterInfo).fighterFigure;
				damageInfo = new CrashItemDamageActionInfo ();
				damageInfo.SetDamageFromFighter (fighterFigure, skullTower, damage);
			} else if (damage.reason == Damage.Reason.BulletToCrashItem) {
				Bullet bullet = PlugCtl.Get ().GetBulletPlug (damage.bulletInfo).bullet;
				damageInfo = new CrashItemDamageActionInfo ();
				damageInfo.SetDamageFromBullet (bullet, skullTower, damage);
			}

			if (damageInfo != null) {
				if (!startCountDownFlg) {
					startCountDownFlg = true;
					skullTower.StartCountDown (Logic.logicTime, crashItemInfo.timeLimit, OnTimeLimit);
				}

				skullTower.Damage (damageInfo);

				// Counts HP lost before and after this hit. Example: maxHP 100, hp 70, hitHP 15
				// gives 15 and 30. With 10 per skull, 3 minus 1 gives two new skulls.
				int oldNum = crashItemInfo.maxHP - (damage.crashItemInfo.hp + damage.hitHP);
				int newNum = crashItemInfo.maxHP - damage.crashItemInfo.hp;
				int damagePerSkull = DefActionSetting.skullTowerDamagePerSkull;
				int deltaNum = Mathf.FloorToInt (newNum / damagePerSkull) - Mathf.FloorToInt (oldNum / damagePerSkull);
				for (int i = 0; i < deltaNum; i++) {
					SkullPlug skullPlug = new SkullPlug (groupCrashItem, crashItemInfo.skullInfo);
					PlugCtl.Get ().skulPlugSet.Add (skullPlug);
					skullPlug.Start ();
				}

				if (!damage.isAlive) {
					int num = crashItemInfo.lastSpawnCount;
					for (int i = 0; i < num; i++) {
						SkullPlug skullPlug = new SkullPlug (groupCrashItem, crashItemInfo.skullInfo);
						PlugCtl.Get ().skulPlugSet.Add (skullPlug);
						skullPlug.Start ();
					}
				}
			}
		}

		void OnDownEnd ()
		{
			Service.GetCtl<PrayerCutinCtl> ().ShowCrashSkullTower (Logic.status.shiftPrayer);
			End ();
		}

		/// <summary>
		/// The flag is set before the animation, so isAlive is already false while it plays; End
		/// follows in the animation callback.
		/// </summary>
		void OnTimeLimit ()
		{
			startTimeOutFlg = true;
			skullTower.TimeOutAnimation (() => {
				End ();
			});
		}
	}
}
