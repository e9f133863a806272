/*
 * Drives one Figure from keyboard input. ControlStart binds a figure and its info, puts the figure
 * at this object's starting position, and subscribes to the figure's spawn events and to the
 * KeyController's key events. Update copies held axes and attack readiness onto the figure each
 * frame, while key presses become jumps, damage, attacks, toggles and fighter-only actions.
 * Bullet, magic and beam spawns are re-raised as this component's own events. ControlEnd removes
 * every subscription.
 */
using System;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class FigureKeyController : MonoBehaviour
	{
		Vector3 startPosition;
		public event Action<Vector2, Vector2> onSpawnBullet;
		public event Action<Figure> onSpawnMagic;
		public event Action onSpawnBeam;
		KeyController keyController;

		Figure targetFigure;
		FigureInfo figureInfo;

		public bool isStarted { get; private set; }

		void Awake()
		{
			// エラーメッセージ回避のため。
			if (Util.GetComponent<CubeGizmo>(gameObject, false) != null)
				Util.GetComponent<CubeGizmo>(gameObject, true).enabled = false;

			// Saved here so that every ControlStart resets the figure to the same starting spot.
			startPosition = transform.position;
		}

		public void ControlStart(Figure fig, FigureInfo info)
		{
			// A second start is refused, since it would subscribe every handler twice.
			if (isStarted)
			{
				Log.Warning("already started");
				return;
			}
			isStarted = true;

			targetFigure = fig;
			targetFigure.transform.position = startPosition;
			figureInfo = info;

			targetFigure.onSpawnBullet += OnSpawnBullet;
			targetFigure.onSpawnMagic += OnSpawnMagic;
			targetFigure.onSpawnBeam += OnSpawnBeam;

			// Reuses an existing KeyController on this object, so repeated start and end cycles do
			// not add components.
			keyController = Util.AddComponentIfNotExist<KeyController>(gameObject);
			keyController.onAttack += OnKeyAttack;
			keyController.onJump += OnKeyJump;
			keyController.onDead += OnKeyDead;
			keyController.onRevival += OnKeyRevival;
			keyController.onFixedFacing += OnFixedFacing;
			keyController.onChantMagic += OnKeyChantMagic;
			keyController.onDamage += OnKeyDamage;
			keyController.onKneeling += OnKneeling;
			keyController.onFatata += OnKeyFatata;
		}

		public void ControlEnd()
		{
			// Returns early when not started, since targetFigure and keyController may not be set
			// yet.
			if (!isStarted) return;
			isStarted = false;
			targetFigure.onSpawnBullet -= OnSpawnBullet;
			targetFigure.onSpawnMagic -= OnSpawnMagic;
			targetFigure.onSpawnBeam -= OnSpawnBeam;

			keyController.onAttack -= OnKeyAttack;
			keyController.onJump -= OnKeyJump;
			keyController.onDead -= OnKeyDead;
			keyController.onRevival -= OnKeyRevival;
			keyController.onFixedFacing -= OnFixedFacing;
			keyController.onChantMagic -= OnKeyChantMagic;
			keyController.onDamage -= OnKeyDamage;
			keyController.onKneeling -= OnKneeling;
			keyController.onFatata -= OnKeyFatata;

			targetFigure = null;
		}

		void Update()
		{
			if (targetFigure == null) return;
			targetFigure.horizontalMove = keyController.horizontal;
			targetFigure.verticalMove = keyController.vertical;
			targetFigure.attackReady = keyController.attackReady;
		}

		void OnKeyJump()
		{
			targetFigure.Jump(new Vector2(0, 140f));
		}

		void OnKeyDead()
		{
			var action = new DamageActionInfo();
			// The first flag is false here and true in OnKeyDamage; that is the only difference
			// between the dead and damage keys.
			action.SetDamageManual(false, false, false, DamageActionInfo.DamageType.FromFigure, Vector2.zero, Vector2.zero);
			targetFigure.Damage(action);
		}

		void OnKeyRevival()
		{
			// Revival and fatata act only on a FighterFigure; other figures ignore the key.
			var fighterFig = targetFigure as FighterFigure;
			if (fighterFig != null)
			{
				fighterFig.FighterRevival();
			}
		}

		void OnKeyAttack()
		{
			if (!targetFigure.attackExecutable) return;

			var action = new AttackActionInfo();
			action.SetAttackManual(targetFigure, null, figureInfo.bulletInfo);
			targetFigure.Attack(action);
		}

		void OnKeyFatata()
		{
			var fighterFig = targetFigure as FighterFigure;
			if (fighterFig != null)
			{
				fighterFig.FighterFatata();
			}
		}

		void OnKeyChantMagic()
		{
			if (targetFigure.figureActionController.actionParamInfo.attackType == AttackType.Magic)
			{
				// chantMagicをオンオフ切り替え。
				targetFigure.chantMagic = !targetFigure.chantMagic;
			}

			// For enemy figures whose info has beam info, the chant key also triggers a beam
			// spawn, in addition to any magic toggle above.
			if (enemyFigure != null && enemyInfo.beamInfo != null)
			{
				enemyFigure.InokeSpawnBeam();
			}
		}

		void OnKeyDamage()
		{
			var action = new DamageActionInfo();
			action.SetDamageManual(true, false, false, DamageActionInfo.DamageType.FromFigure, Vector2.zero, Vector2.zero);
			targetFigure.Damage(action);
		}

		void OnSpawnBullet(Vector2 pos, Vector2 velocity)
		{
			if (onSpawnBullet != null) onSpawnBullet(pos, velocity);
		}

		void OnFixedFacing()
		{
			// Toggles fixed facing, locking it to the figure's current facing when it is turned
			// on.
			var flg = !targetFigure.isFixedFacing;
			targetFigure.SetFixedFacing(flg, targetFigure.facing);
		}

		void OnSpawnMagic(Figure figure)
		{
			if (onSpawnMagic != null) onSpawnMagic(figure);
		}

		void OnSpawnBeam()
		{
			if (onSpawnBeam != null) onSpawnBeam();
		}

		void OnKneeling()
		{
			targetFigure.kneeling = !targetFigure.kneeling;
		}

		EnemyInfo enemyInfo { get { return figureInfo as EnemyInfo; } }
		EnemyFigure enemyFigure { get { return targetFigure as EnemyFigure; } }
	}
}
