/*
 * Owns one enemy on the stage: its logic data, its figure, its AI and the items it spawns.
 * StartMain builds the figure at the spawn position, wires figure and logic events, and starts the
 * AI and the HP gauge. The handlers turn figure events into logic requests, and logic events into
 * hit reactions, damage numbers and new plugs for bullets, beams, heads, prayer capsules and urus.
 * EndMain ends the AI, destroys the figure and removes the enemy from the logic layer last.
 */
using ValriNex.AI2;
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 敵Plug
	/// </summary>
	public class EnemyPlug : FigurePlug
	{
		//試作のAIワーク
		public EnemyAI enemyAI { get; private set; }

		public override FigureAI ai { get { return enemyAI; } }

		public override FigureInfo figureInfo { get { return enemyInfo; } }

		/// <summary>
		/// Registers a new enemy with the logic layer from the spawn ID and level.
		/// </summary>
		public EnemyPlug(EnemySpawnParam param)
		{
			enemySpawnParam = param;
			enemyInfo = Logic.request.AddEnemy(enemySpawnParam.spawnEnemyID, param.spawnEnemyLevel);

			SetKeyObject(enemyInfo);
		}

		/// <summary>
		/// Uses enemy data that already exists instead of registering a new enemy.
		/// </summary>
		public EnemyPlug(EnemyInfo enemyinfo, EnemySpawnParam param)
		{
			enemySpawnParam = param;
			enemyInfo = enemyinfo;

			SetKeyObject(enemyInfo);
		}

		public EnemyInfo enemyInfo { get; private set; }

		/// <summary>
		/// Returns -1 when no enemy data is set.
		/// </summary>
		public int enemySerial { get { return enemyInfo != null ? enemyInfo.serial : -1; } }

		/// <summary>
		/// An ended plug counts as dead even if its data still has HP.
		/// </summary>
		public override bool isAlive { get { return isActive && enemyInfo.hp > 0; } }

		public EnemyFigure enemyFigure { get; private set; }

		public override Figure figure { get { return enemyFigure; } }

		public Vector2 bodyPosition
		{
			get
			{
				if (enemyFigure == null)
				{
					Log.Error();
				}
				return enemyFigure.bodyPosition;
			}
		}

		public EnemySpawnParam enemySpawnParam { get; private set; }

		/// <summary>
		/// 開始
		/// </summary>
		protected override void StartMain()
		{
			Service.GetCtl<ProgressGaugeCtl>().AddFigureArrow(this, HudArrow.MakeEnemyArrow());

			enemyFigure = Service.serviceAsset.stageItemMaker.MakeEnemyFigure(enemyInfo);
			// Appending the serial gives each enemy object a distinct name, e.g. serial 7 adds the
			// suffix _7.
			enemyFigure.name = enemyFigure.name + "_" + enemyInfo.serial;

			plugConnection.Connect(enemyFigure);
			Context.segment.enemyParent.AddEnemy(enemyFigure, enemySpawnParam.spawnPosition);

			enemyFigure.MoveStart();

			enemyFigure.onDeadStart += OnDeadStart;
			enemyFigure.onDeadEnd += OnDeadEnd;

			enemyFigure.onAttackToFighter += OnAttackToFighter;
			enemyFigure.onSpawnBullet += OnSpawnBullet;

			enemyFigure.onUruSpawn += OnUruSpawn;
			enemyFigure.onWaterBottom += OnWaterBottom;

			Logic.logicEvent.onDamage += OnLogicDamage;
			Logic.logicEvent.onPrayerDrop += OnPrayerDrop;

			enemyAI = new EnemyAI();
			// The AI gets this plug and the segment's way graph, so it starts only after the
			// figure exists.
			enemyAI.Start(this, Context.segment.stageWayGraph);

			enemyFigure.figureUI.MakeHPGauge();
			enemyFigure.figureUI.hpGauge.SetMaxHP(enemyInfo.maxHP);
			enemyFigure.figureUI.hpGauge.SetHP(enemyInfo.hp, false);
		}

		/// <summary>
		/// 終了
		/// </summary>
		protected override void EndMain()
		{
			enemyFigure.onDeadStart -= OnDeadStart;
			enemyFigure.onDeadEnd -= OnDeadEnd;

			enemyFigure.onAttackToFighter -= OnAttackToFighter;
			enemyFigure.onSpawnBullet -= OnSpawnBullet;

			enemyFigure.onUruSpawn -= OnUruSpawn;

			Logic.logicEvent.onDamage -= OnLogicDamage;
			Logic.logicEvent.onPrayerDrop -= OnPrayerDrop;

			if (enemyAI != null)
			{
				enemyAI.End();
				enemyAI = null;
			}

			// The logic entry is removed only after the AI and the figure are gone.
			enemyFigure.MoveEnd();
			UnityEngine.Object.Destroy(enemyFigure.gameObject);
			enemyFigure = null;

			Logic.request.RemoveEnemy(enemyInfo);
		}

		/// <summary>
		/// ロジックからダメージ要求、本物のダメージではない
		/// </summary>
		private void OnLogicDamage(Damage damage)
		{
			// Every enemy plug receives every damage event, so each one filters for its own data.
			if (damage.enemyInfo != enemyInfo)
				return;

			DamageActionInfo actinfo = null;

			if (damage.reason == Damage.Reason.FighterToEnemy)
			{
				FighterFigure fighterFigure = PlugCtl.Get().GetFighterPlug(damage.fighterInfo).fighterFigure;

				actinfo = new DamageActionInfo();
				actinfo.SetDamageFromFigure(fighterFigure, enemyFigure, damage);

				enemyFigure.Damage(actinfo);
			}
			else if (damage.reason == Damage.Reason.BulletToEnemy)
			{
				Bullet bullet = PlugCtl.Get().GetBulletPlug(damage.bulletInfo).bullet;

				actinfo = new DamageActionInfo();
				actinfo.SetDamageFromBullet(bullet, enemyFigure, damage);

				enemyFigure.Damage(actinfo);
			}
			else if (damage.reason == Damage.Reason.MagickToEnemy)
			{
				Magic magic = PlugCtl.Get().GetMagicPlug(damage.magicInfo).magicItem;

				actinfo = new DamageActionInfo();
				actinfo.SetDamageFromMagic(magic, enemyFigure, damage);

				enemyFigure.Damage(actinfo);
			}
			else
			{
				// Other reasons produce no hit reaction and no damage number.
				return;
			}

			//ダメージ表示
			DamagePointEffect dpe = Service.serviceAsset.effectMaker.MakeOtherEffect<DamagePointEffect>("DAMAGEPOINTEFFECT", true);
			dpe.playPosition = actinfo.hitPosition;
			// The popup shows virtualHitHP from the damage result.
			dpe.hitHP = damage.virtualHitHP;
			dpe.PlayAndDestroy();

			//ダメージを受けたら１度再考断をとおす
			enemyAI.enemyAIWork.attackIntervalEnabled = true;

			//ボスはHUD表示している
			if (Logic.status.activeBossInfo != enemyInfo)
			{
				enemyFigure.figureUI.hpGauge.SetHP(enemyInfo.hp, true);
			}
		}

		/// <summary>
		/// 敵が祈りを落とした
		/// </summary>
		private void OnPrayerDrop(EnemyInfo enemy, PrayerInfo prayer)
		{
			if (enemy != enemyInfo)
				return;

			// Shows the drop cut-in, then registers and starts a prayer capsule plug built from
			// this enemy.
			Service.GetCtl<PrayerCutinCtl>().ShowDrop(prayer, 2f);

			PrayerCapsulePlug newPlug = new PrayerCapsulePlug(this);
			PlugCtl.Get().prayerCapsulePlugSet.Add(newPlug);
			newPlug.Start();
		}

		/// <summary>
		/// 攻撃をプレイヤーにヒットした
		/// </summary>
		private void OnAttackToFighter(FighterFigure fighter)
		{
			Logic.request.HitEnemyAttackToFighter(enemyInfo, fighter.fighterPlug.fighterInfo);
		}

		/// <summary>
		/// 弾を発射した
		/// </summary>
		private void OnSpawnBullet(Vector2 pos, Vector2 velocity)
		{
			EnemyBulletPlug newPlug = new EnemyBulletPlug(enemyInfo, pos, velocity);
			PlugCtl.Get().bulletPlugSet.Add(newPlug);
			newPlug.Start();
		}

		/// <summary>
		/// ビームを発射
		/// </summary>
		public void InvokeSpawnBeam()
		{
			// At most one beam per enemy: the active flag is set in BeamPlug.StartMain and cleared
			// in its EndMain. Dead enemies and enemies without beam data never fire.
			if (!enemyInfo.isAlive || enemyInfo.beamInfo == null || enemyInfo.beamInfo.isActive)
				return;

			BeamPlug beamPlug = new BeamPlug(enemyInfo);
			// Remembered so ClearSpawnBeam can find this plug again; a later beam replaces it.
			spawnedBeam = beamPlug;

			PlugCtl.Get().beamPlugSet.Add(beamPlug);
			beamPlug.Start();
		}

		private BeamPlug spawnedBeam;

		/// <summary>
		/// ビーム終了
		/// </summary>
		public void ClearSpawnBeam()
		{
			BeamPlug beam = null;
			// Ends this enemy's own BeamPlug if it is still in the shared set.
			foreach (var kv in PlugCtl.Get().beamPlugSet)
			{
				if (kv.Value == spawnedBeam)
				{
					beam = kv.Value as BeamPlug;
					break;
				}
			}
			if (beam != null)
			{
				beam.End();
			}
		}

		/// <summary>
		/// 骸骨
		/// </summary>
		private void OnDeadStart()
		{
			// The head is spawned at death start while the figure still exists, because the head
			// reads its position and facing from the figure.
			EnemyHeadPlug skullPlug = new EnemyHeadPlug(this);
			PlugCtl.Get().enemyHeadPlugSet.Add(skullPlug);
			skullPlug.Start();
		}

		/// <summary>
		/// ウル生成ポイントに接触
		/// </summary>
		private void OnUruSpawn(EnemyUruSpawnPoint p)
		{
			MatterType newUru = Logic.request.EnemySpawnTouchUru(enemyInfo, p.uruSpawnCount);
			// MatterType.NULL means the logic layer grants no uru, and the point's count is left
			// unchanged.
			if (newUru == MatterType.NULL)
				return;
			p.AddUruSpawnCount();

			//ウル生成
			UruPlug uruPlug = new UruPlug(newUru, p.transform.position, enemyFigure.pointUru);
			PlugCtl.Get().uruPlugSet.Add(uruPlug);
			uruPlug.Start();
		}

		/// <summary>
		/// 骸骨を誰も拾わなかった
		/// </summary>
		private void OnDeadEnd()
		{
			End();
		}

		/// <summary>
		/// 敵が水面の下に移動した
		/// </summary>
		private void OnWaterBottom()
		{
			// Zero HP makes isAlive false.
			enemyInfo.hp = 0;
		}

		public void OnFeatureEnemyDead(FeatureEnemyDead feature)
		{
			// Guards against ending a plug that has already ended, e.g. after OnDeadEnd.
			if (!isActive)
				return;

			End();
		}
	}
}
