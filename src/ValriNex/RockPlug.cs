/*
 * Runs one thrown rock from launch to removal. The constructor registers a crash item with the
 * logic layer, and EndMain unregisters it. StartMain spawns the rock, shoots it with the spawn
 * velocities and subscribes to rock and logic events. It then polls UpdateState every 0.05 s. The
 * rock hides after it stops and its time limit passes, or after it touches fighters
 * RockMaxAttackCount times; the end of the hide ends the plug.
 */
using System;
using UnityEngine;

namespace ValriNex {
	public class RockPlug : CrashItemPlug {

		const int RockMaxAttackCount = 3;

		RockSpawnParam					spawnParam;
		CrashItemInfo					mCrashItemInfo;
		LogicRepeatTimer				repeatTimer;
		WayPoint						mPinWayPoint;
		LogicWaitTimer					stoppedTimer;
		int								rockAttackCount;

		/// <summary>
		/// Only a non-null RockSpawnParam is accepted; the crash item is registered right away,
		/// before Start.
		/// </summary>
		public RockPlug (RockSpawnParam param) : base()
		{
			Prirerex.Log.Assert (param != null);

			spawnParam = param;
			mCrashItemInfo = Logic.request.AddCrashItem (param.rockID);

			repeatTimer = new LogicRepeatTimer ();
			stoppedTimer = new LogicWaitTimer ();

			mPinWayPoint = null;

			SetKeyObject (mCrashItemInfo);
		}

		public Rock rock {
			get;
			private set;
		}

		public override CrashItem crashItem {
			get {
				return rock;
			}
		}

		public override StageItem stageItem {
			get {
				return rock;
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
				// Alive means started and with HP left in the logic-side info.
				return isActive && crashItemInfo.hp > 0;
			}
		}

		protected override void StartMain ()
		{
			rock = Service.serviceAsset.stageItemMaker.MakeCrashItem (crashItemInfo.crashItemID) as Rock;

			rock.onAttackToFighter += OnAttackToFighter;

			Prirerex.Log.Assert (rock != null);

			Context.segment.itemParent.AddRock (rock, spawnParam.spawnPosition);

			plugConnection.Connect (rock);
			rock.MoveStart ();

			rock.Shot (spawnParam.velocity, spawnParam.angularVelocity);

			rock.onHideEnd += OnHideEnd;

			Logic.logicEvent.onDamage += OnLogicDamage;

			moveStopped = false;
			rockAttackCount = 0;
			repeatTimer.Start (0.05f, UpdateState);
		}

		protected override void EndMain ()
		{
			Logic.logicEvent.onDamage -= OnLogicDamage;

			rock.onAttackToFighter -= OnAttackToFighter;
			rock.onHideEnd -= OnHideEnd;
			rock.MoveEnd ();

			repeatTimer.Clear ();
			stoppedTimer.Clear ();
			mPinWayPoint = null;

			rock.gameObject.SetActive (false);
			UnityEngine.Object.Destroy (rock.gameObject);
			rock = null;
			Logic.request.RemoveCrashItem (crashItemInfo);
		}

		void OnHideEnd ()
		{
			End ();
		}

		public override WayPoint wrkPinWayPoint
		{
			get {
				return mPinWayPoint;
			}
		}

		public bool moveStopped {
			get;
			private set;
		}

		/// <summary>
		/// Returns zero while no rock exists, before StartMain or after EndMain.
		/// </summary>
		public Vector2 velocity {
			get {
				if (rock == null) {
					return Vector2.zero;
				}
				return rock.velocity;
			}
		}

		void UpdateState (int n)
		{
			// Compares squared distances against 3 squared (9), so the pin is the nearest ground
			// way point within 3 units, or null if there is none.
			float minSqrDist = 3 * 3;
			mPinWayPoint = null;
			foreach (WayPoint wp in Context.segment.wayGraph.wayPointList) {
				if (wp.HitFigureWhereType (FigureWhereType.Ground)) {
					float sqrDist = (wp.position - rock.bodyPosition).sqrMagnitude;
					if (sqrDist < minSqrDist) {
						minSqrDist = sqrDist;
						mPinWayPoint = wp;
					}
				}
			}

			// 止まった判定
			if (!moveStopped && rock.speed < spawnParam.stopThresholdSpeed) {
				// moveStopped is set once per start, so the hide countdown starts only the first
				// time the speed drops below the threshold.
				moveStopped = true;
				stoppedTimer.Start (crashItemInfo.timeLimit, _n => {
					rock.Hide ();
				});
			}
		}

		void OnAttackToFighter (FighterFigure fighter)
		{
			// Each contact counts, but damage is applied only while the rock moves faster than the
			// stop threshold. Once the count reaches 3, the rock hides and later contacts are
			// ignored.
			if (rockAttackCount < RockMaxAttackCount) {
				if (rock.speed > spawnParam.stopThresholdSpeed) {
					Logic.request.HitCrashItemAttackToFighter (crashItemInfo, fighter.fighterPlug.fighterInfo);
				}

				rockAttackCount++;
				if (rockAttackCount >= RockMaxAttackCount) {
					rock.Hide ();
				}
			}
		}

		void OnLogicDamage (Damage damage)
		{
			if (!isActive) {
				return;
			}
			// Only damage aimed at this rock's crash item is handled.
			if (damage.crashItemInfo == null || damage.crashItemInfo != crashItemInfo) {
				return;
			}

			CrashItemDamageActionInfo damageInfo = null;
			// Damage info is built for fighter and bullet hits; any other reason leaves it null,
			// and the rock takes no damage.
			if (damage.reason == Damage.Reason.FighterToCrashItem) {
				FighterFigure fighterFigure = PlugCtl.Get ().GetFighterPlug (damage.fighterInfo).fighterFigure;
				damageInfo = new CrashItemDamageActionInfo ();
				damageInfo.SetDamageFromFighter (fighterFigure, rock, damage);
			} else if (damage.reason == Damage.Reason.BulletToCrashItem) {
				Bullet bullet = PlugCtl.Get ().GetBulletPlug (damage.bulletInfo).bullet;
				damageInfo = new CrashItemDamageActionInfo ();
				damageInfo.SetDamageFromBullet (bullet, rock, damage);
			}

			if (damageInfo != null) {
				rock.Damage (damageInfo);
			}
		}
	}
}
