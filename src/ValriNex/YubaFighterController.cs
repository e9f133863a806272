/*
 * Maps the Yuba fighter mode's touch events onto a FighterFigure. Start hooks the input's move,
 * jump and attack events, and End unhooks them. Once started, the fighter keeps walking. Each
 * accepted touch shows an input-circle effect at the touch point. Attacks turn the fighter toward
 * the enemy and then go through a distance check and a Logic attack request before they are made.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 湯葉ファイターのタッチ入力
	/// </summary>
	public class YubaFighterController
	{
		YubaFighterInput input;
		FighterFigure fighterFigure;

		public YubaFighterController()
		{
			input = new YubaFighterInput();
		}

		/// <summary>
		/// スタート
		/// </summary>
		public void Start(FighterFigure fighter)
		{
			input.Start(fighter);
			input.onLeftRight += OnLeftRight;
			input.onJump += OnJump;
			input.onAttack += OnAttack;

			// ファイター操作スタート
			fighterFigure = fighter;

			//　このメソッドが呼ばれるということは湯葉ファイターだけ何時もモウモウ歩き
			fighterFigure.horizontalMove = 1;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void End()
		{
			input.onLeftRight -= OnLeftRight;
			input.onJump -= OnJump;
			input.onAttack -= OnAttack;
			input.End();
		}

		private void OnLeftRight(Facing facing)
		{
			if (facing == Facing.L) {
				ShowInputEffect("YUBAINPUTCIRCLE_MOVE_LEFT");
			} else {
				ShowInputEffect("YUBAINPUTCIRCLE_MOVE_RIGHT");
			}
			fighterFigure.horizontalMove = (int)facing;
		}

		private void OnJump()
		{
			ShowInputEffect("YUBAINPUTCIRCLE_JUMP");
			// The jump uses the full maxJumpVelocityY with no horizontal part.
			fighterFigure.Jump(new Vector2(0.0f, fighterFigure.figureActionController.actionParamInfo.maxJumpVelocityY));
		}

		private void OnAttack(EnemyFigure enemy)
		{
			// 敵の方向へ向く
			if (fighterFigure.bodyPosition.x < enemy.bodyPosition.x) {
				fighterFigure.horizontalMove = 1;
			} else {
				fighterFigure.horizontalMove = -1;
			}
				
			if (!fighterFigure.attackExecutable) {
				return;
			}
				
			// エネミーとの距離がAI距離よりも離れていたら攻撃しない
			float dist = (fighterFigure.bodyPosition - enemy.bodyPosition).magnitude;
			// The attack is refused when the enemy is beyond aiAttackDistanceMax. For example,
			// with a maximum of 3 and a distance of 4, only the failure effect is shown.
			if (fighterFigure.fighterPlug.fighterInfo.actionParamInfo.aiAttackDistanceMax < dist) {
				ShowInputEffect("YUBAINPUTCIRCLE_ATTACK_FAILURE");
				return;
			}

			var attack = Logic.request.StartFighterAttack(fighterFigure.fighterPlug.fighterInfo);
			// When the request returns null, nothing is shown and no attack is made.
			if (attack == null) {
				return;
			}

			ShowInputEffect("YUBAINPUTCIRCLE_ATTACK");

			// エネミー攻撃
			var actionparam = new AttackActionInfo();
			actionparam.SetAttackFigure(fighterFigure, attack, enemy);
			fighterFigure.Attack(actionparam);
		}

		private void ShowInputEffect(string effectid)
		{
			var effect = Service.serviceAsset.effectMaker.MakeOtherEffect<YubaInputCircleEffect>(effectid, false);
			if (effect != null) {
				// This reads the input's touch cursor, so it only works between Start and End.
				effect.transform.position = input.touch3DPosition;
				effect.PlayAndDestroy();
			}
		}
	}
}
