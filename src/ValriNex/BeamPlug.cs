/*
 * Runs one enemy beam attack from wind-up to removal. The constructor registers beam data with the
 * logic layer. StartMain plays a wait effect on a named transform of the enemy figure and marks
 * the enemy's beam active, and after flushInterval it swaps the effect for a moving beam object.
 * Hits on fighters become logic damage with hit or reflect effects. The plug ends when the beam
 * finishes or its enemy dies, and ending clears the active flag so the enemy may fire again.
 */
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ビーム
	/// </summary>
	public class BeamPlug : Plug
	{
		private LogicWaitTimer waitTimer;
		private EnemyInfo enemyInfo;
		private EtcEffect waitEffect;

		public BeamPlug(EnemyInfo enemy)
		{
			enemyInfo = enemy;

			// The returned beam data is also the key the plug is registered under.
			beamInfo = Logic.request.AddEnemyBeam(enemyInfo);

			waitTimer = new LogicWaitTimer();

			SetKeyObject(beamInfo);
		}


		public BeamInfo beamInfo { get; private set; }

		public Beam beam { get; private set; }

		/// <summary>
		/// 開始
		/// </summary>
		protected override void StartMain()
		{
			Logic.logicEvent.onDamage += OnDamage;

			EnemyFigure enemy = PlugCtl.Get().GetEnemyPlug(enemyInfo).enemyFigure;
			UnityEngine.Transform enemyStick = Util.Find(enemy.gameObject, beamInfo.stickyTransformName, true).transform;

			//攻撃開始待機エフェクト
			waitEffect = Service.serviceAsset.effectMaker.MakeOtherEffect<EtcEffect>(beamInfo.beamWaitEffect, true);
			waitEffect.SetAnchorNormal(enemyStick);
			waitEffect.Play();

			enemyInfo.beamInfo.isActive = true;

			// The callback runs once after the delay; EndMain clears the timer, so a plug ended
			// during the wait never creates its beam object.
			waitTimer.Start(beamInfo.flushInterval, _n =>
			{
				waitEffect.Stop();

				beam = Service.serviceAsset.stageItemMaker.MakeBeam(beamInfo.beamID);
				plugConnection.Connect(beam);

				Context.segment.itemParent.AddBeam(beam);
				
				beam.onEnd += OnEnd;
				beam.onHitStageItem += OnHitStageItem;
				if (enemy != null)
				{
					beam.StartMove(enemyStick, Service.serviceAsset.soundMaker, enemy.facing);
				}
			});
		}

		/// <summary>
		/// 終了
		/// </summary>
		protected override void EndMain()
		{
			Logic.logicEvent.onDamage -= OnDamage;
			waitTimer.Clear();

			if (beam != null)
			{
				beam.onHitStageItem -= OnHitStageItem;
				beam.onEnd -= OnEnd;
				UnityEngine.Object.Destroy(beam.gameObject);
			}

			if (waitEffect != null)
			{
				waitEffect.Stop();
				waitEffect = null;
			}

			// Resetting the flag is what lets EnemyPlug.InvokeSpawnBeam start another beam for
			// this enemy.
			enemyInfo.beamInfo.isActive = false;

			beam = null;
			beamInfo = null;
			enemyInfo = null;
		}

		/// <summary> ダメージが発生した </summary>
		private void OnDamage(Damage damage)
		{
			// Only the death of the enemy that owns this beam ends it; damage to other enemies and
			// non-lethal damage are ignored.
			if (damage.isEnemyDamage && damage.enemyInfo == enemyInfo)
			{
				if (!damage.isAlive)
				{
					End();
				}
			}
		}

		/// <summary>
		/// ビームが終了した
		/// </summary>
		private void OnEnd()
		{
			// beamInfo is nulled in EndMain, so an end notice arriving after the plug has ended
			// does nothing.
			if (beamInfo == null)
				return;

			End();
		}

		/// <summary>
		/// ビームがFigureに衝突した
		/// </summary>
		private void OnHitStageItem(Beam b, StageItem figure)
		{
			if (figure.stageItemType == StageItemType.FighterFigure)
			{
				FighterFigure fighterFigure = figure as FighterFigure;

				bool isPowered;
				Damage damage = Logic.request.HitBeamAttackToFighter(beamInfo, fighterFigure.fighterPlug.fighterInfo, out isPowered);
				// Real damage shows a hit effect fixed at the fighter's centre; no damage while
				// powered shows a reflect effect anchored to the fighter, so it follows the
				// fighter.
				if (damage != null && damage.hitHP > 0)
				{
					if (!string.IsNullOrEmpty(beamInfo.beamHitEffect))
					{
						//エフェクト
						EtcEffect hitEffect = Service.serviceAsset.effectMaker.MakeEtcEffect(beamInfo.beamHitEffect, false);
						if (hitEffect != null)
						{
							hitEffect.SetFixedPositionEffectZ(fighterFigure.centerTransform.position);
							hitEffect.PlayAndDestroy();
						}
					}
				}
				else
				{
					if (isPowered && !string.IsNullOrEmpty(beamInfo.beamReflectEffect))
					{
						//エフェクト
						EtcEffect hitEffect = Service.serviceAsset.effectMaker.MakeEtcEffect(beamInfo.beamReflectEffect, false);
						if (hitEffect != null)
						{
							hitEffect.SetAnchorEffectZ(fighterFigure.centerTransform);
							hitEffect.PlayAndDestroy();
						}
					}
				}
			}
		}
	}
}
