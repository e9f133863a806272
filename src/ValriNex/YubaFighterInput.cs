/*
 * Turns HUD touch presses into fighter commands for the Yuba fighter mode. While started, each
 * press casts eight rays out from the touch point on the action layer. A hit on an enemy's weak
 * point raises onAttack. Failing that, a hit on a fighter raises onJump. Otherwise the press is
 * compared with the controlled fighter's x position and raises onLeftRight with R or L. Start
 * subscribes to the HUD touch cursor and End unsubscribes and drops the fighter.
 */
using System;
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 湯葉ファイターモードにおけるキャラクターの入力をシミュレーション
	/// </summary>
	public class YubaFighterInput
	{
		/// <summary>
		/// Eight rays are cast, 45 degrees apart.
		/// </summary>
		const int RayDivide            = 8;     // 四方八方に飛ばすRayの数
		/// <summary>
		/// Together with MaxDepth, this limits ray hits to objects whose z lies between -1 and 1.
		/// </summary>
		const float MinDepth           = -1.0f; // 一番奥のオブジェクトのz座標
		const float MaxDepth           = +1.0f; // 一番手前のオブジェクトのz座標

		/// <summary>
		/// 湯葉ファイターが敵に触れた
		/// </summary>
		public Action<EnemyFigure> onAttack;

		/// <summary>
		/// 左右どっちの画面がタッチされたか
		/// </summary>
		public Action<Facing> onLeftRight;

		/// <summary>
		/// 前ジャンプを入力
		/// </summary>
		public Action onJump;
		
		HudTouchCursor touchCursor;
		FighterFigure fighterFigure;

		public YubaFighterInput()
		{
		}

		/// <summary>
		/// 開始
		/// </summary>
		public void Start(FighterFigure fighter)
		{
			// Starting twice would subscribe OnPress twice, so a second Start is asserted against.
			Log.Assert(touchCursor == null);

			fighterFigure = fighter;

			// 有効にする
			touchCursor = Context.hud.touchCursor;
			touchCursor.onPress += OnPress;
		}

		/// <summary>
		///終了
		/// </summary>
		public void End()
		{
			if (touchCursor != null) 
			{
				// 無効にする
				touchCursor.onPress -= OnPress;
				touchCursor = null;
			}

			fighterFigure = null;
		}

		/// <summary>
		/// タッチした場所
		/// </summary>
		public Vector3 touch3DPosition { get { return touchCursor.touch3DPosition; } }

		private void OnPress(bool flg)
		{
			// Only presses are handled; releases are ignored, as are presses after End.
			if (!flg || fighterFigure == null)
				return;

			// Converting to Vector2 drops the touch's z.
			Vector2 pos = touchCursor.touch3DPosition;

			// 画面が押されていたら原点の八方向にRayを飛ばし、キャラクターを検出したらそれをタッチしていると判定する
			EnemyFigure enemy = GetTouchEnemy(pos);
			FighterFigure fighter = GetTouchFighter(pos);

			// Enemies take priority, so a touch reaching both an enemy and a fighter attacks.
			if (enemy != null)
			{
				// 敵がいたら攻撃
				if (onAttack != null)
				{
					onAttack(enemy);
				}

			} else if (fighter != null)
			{
				// ファイターがいたら前ジャンプ
				if (onJump != null)
				{
					onJump();
				}
			} else if (fighterFigure.bodyPosition.x < pos.x)
			{
				// 画面右押した
				if (onLeftRight != null)
				{
					onLeftRight(Facing.R);
				}
			} else {
				// 画面左押した
				if (onLeftRight != null)
				{
					onLeftRight(Facing.L);
				}
			}
		}

		private EnemyFigure GetTouchEnemy(Vector2 pos)
		{
			// 四方八方にRayを飛ばす
			for (int i = 0; i < RayDivide; i++) 
			{
				// 指定ディレクトリのRayを飛ばし、Hitしたものの中からEnemyを探す
				var hits = Physics2D.RaycastAll (pos, GetRaycastDirection(i), DefActionSetting.yubaInputCircleRadius, 1 << ActionLayer.actionLayer, MinDepth, MaxDepth);
				foreach (var hit in hits) {
					var enemyFigure = GetEnemyFigureFromCollider2D (hit.collider);
					if (enemyFigure != null)
					{
						return enemyFigure;
					}
				}
			}

			return null;
		}

		private FighterFigure GetTouchFighter(Vector2 pos)
		{
			// 四方八方にRayを飛ばす
			for (int i = 0; i < RayDivide; i++) 
			{
				// 指定ディレクトリのRayを飛ばし、Hitしたものの中からFighterを探す
				var hits = Physics2D.RaycastAll (pos, GetRaycastDirection(i), DefActionSetting.yubaInputCircleRadius, 1 << ActionLayer.actionLayer, MinDepth, MaxDepth);
				foreach (var hit in hits) {
					var fighterFigure = GetFighterFigureFromCollider2D (hit.collider);
					if (fighterFigure != null)
					{
						return fighterFigure;
					}
				}
			}

			return null;
		}

		private Vector2 GetRaycastDirection(int index)
		{
			Log.Assert(0 <= index && index < RayDivide);

			// Index i points at i times 45 degrees. Index 0 gives (1, 0), pointing right, and
			// index 2 gives (0, 1), pointing up.
			float angle = Mathf.PI * 2.0f * index / RayDivide;
			Vector2 direction;
			direction.x = Mathf.Cos(angle);
			direction.y = Mathf.Sin(angle);
			return direction;
		}

		private EnemyFigure GetEnemyFigureFromCollider2D(Collider2D c)
		{
			// Only colliders carrying a StageItemWeakPoint count. A weak point whose collider is
			// disabled while invincible gets no ray hit and so cannot be touched.
			var wp = c.GetComponent<StageItemWeakPoint> ();
			if (wp == null || wp.stageItem == null) {
				return null;
			}
			// Items that are not enemies come back as null, and the search moves on to the next
			// hit.
			return wp.stageItem as EnemyFigure;
		}

		private FighterFigure GetFighterFigureFromCollider2D(Collider2D c)
		{
			var wp = c.GetComponent<StageItemWeakPoint> ();
			if (wp == null || wp.stageItem == null) {
				return null;
			}
			return wp.stageItem as FighterFigure;
		}
	}

}
