/*
 * Turns an attacker, its AttackInfo and a target (a figure, skull tower or rock), or manual input,
 * into the values an attack state reads: a target position, bullet info, an attack count and a
 * magic target. Each public Set method switches on the attacker's configured attackType and calls
 * one private helper. That helper checks the type with TestAttackType and fills only the
 * properties its attack needs. Properties a helper skips keep whatever an earlier call left in
 * them, and an unknown type is only logged. ResetTotalHitHP forwards to the last AttackInfo kept
 * by the sword, enemy melee, commander and boss helpers.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class AttackActionInfo
	{
		/// <summary>
		/// Kept only so ResetTotalHitHP can call ResetHitCharacter on it. It is assigned by
		/// AttackSword, ManualSword, AttackEnemyNormal, AttackEnemyAxe, AttackEnemyCommander and
		/// AttackBoss. It is never cleared, so it holds the most recent one of those.
		/// </summary>
		AttackInfo attackInfoForResetTotalHP;

		public AttackActionInfo ()
		{
		}

		// 攻撃対象の位置からAttackStateを決定するための処理
		public void SetAttackFigure (Figure self, AttackInfo info, Figure target)
		{
			// The attack type comes from the attacker's action parameters, not from the target, so
			// the same target is aimed at differently per weapon.
			AttackType type = self.figureActionController.actionParamInfo.attackType;
			switch (type) {
			case AttackType.Sword:
				AttackSword (self, info, target);
				break;
			case AttackType.Bow:
				// Bow passes only the count and bullet info rather than the whole AttackInfo, so
				// no reset reference is stored for bow attacks.
				AttackBow (self, info.attackCount, info.bulletInfo,target);
				break;
			case AttackType.Magic:
				AttackMagic (self, target);
				break;

			case AttackType.EnemyBoss:
				AttackBoss (self, info, target);
				break;

			case AttackType.EnemyGun:
				AttackEnemyGun (self, target);
				break;

			case AttackType.EnemyAxe:
				AttackEnemyAxe (self, info, target);
				break;

			case AttackType.EnemyHammer:
				AttackEnemyNormal (self, info, target);
				break;

			case AttackType.EnemyCommander:
				AttackEnemyCommander (self, info, target);
				break;

			// No property is touched here, so a following attack state would read values left by
			// an earlier call.
			default:
				Log.Error ("不明なタイプ type:{0}", type);
				break;
			}
		}

		/// <summary>
		/// Skull towers can only be hit by Sword and Bow attackers, and both use a fixed attack
		/// count of 1.
		/// </summary>
		public void SetAttackSkullTower (Figure self, AttackInfo info, SkullTower target)
		{
			AttackType type = self.figureActionController.actionParamInfo.attackType;
			switch (type) {
			case AttackType.Sword:
				CrashSkullTowerSword (self, target);
				break;
			case AttackType.Bow:
				CrashSkullTowerBow (self, info.bulletInfo, target);
				break;
			default:
				Log.Error ("不明なタイプ type:{0}", type);
				break;
			}
		}

		/// <summary>
		/// Rocks also accept only Sword and Bow attackers, but unlike skull towers they take the
		/// attack count from info.
		/// </summary>
		public void SetAttackRock (Figure self, AttackInfo info, Rock target)
		{
			AttackType type = self.figureActionController.actionParamInfo.attackType;
			switch (type) {
			case AttackType.Sword:
				CrashRockSword (self, info.attackCount, target);
				break;
			case AttackType.Bow:
				CrashRockBow (self, info.attackCount, info.bulletInfo, target);
				break;
			default:
				Log.Error ("不明なタイプ type:{0}", type);
				break;
			}
		}

		// 手動入力からAttackStateを決定するための処理
		public void SetAttackManual (Figure self, AttackInfo info, BulletInfo bullet)
		{
			AttackType type = self.figureActionController.actionParamInfo.attackType;
			switch (type) {
			case AttackType.Sword:
				ManualSword (self, info);
				break;
			case AttackType.Bow:
				ManualBow (self, bullet);
				break;
			case AttackType.Magic:
				ManualMagic (self);
				break;
			case AttackType.EnemyBoss:
				ManualBoss (self);
				break;
			case AttackType.EnemyGun:
				ManualEnemyGun (self);
				break;
			case AttackType.EnemyHammer:
				ManualEnemyNormal (self);
				break;
			case AttackType.EnemyAxe:
				ManualEnemyAxe (self);
				break;
			case AttackType.EnemyCommander:
				ManualEnemyCommander (self);
				break;
			default:
				Log.Error ("不明なタイプ type:{0}", type);
				break;
			}
		}

		/// <summary>
		/// The 2.0 height threshold matches the one Human.AttackSword uses to choose between its
		/// ground and jump attacks.
		/// </summary>
		void AttackSword (Figure self, AttackInfo info, Figure target)
		{
			TestAttackType (self, AttackType.Sword);
			// 足元の場合はsticky
			Vector2 targetWeakPointPos = target.weakPoint.boxCollider2D.bounds.center;
			// Example: with the body at y 0, a weak point at y 1.5 gives 1.5 < 2, so the sword
			// aims at the sticky point. A weak point at y 3 is aimed at directly at its center. A
			// weak point below the body gives a negative difference and always takes the sticky
			// branch.
			if (targetWeakPointPos.y - self.bodyPosition.y < 2.0f) {
				// weakPointからboxColliderで一番近い座標を求める
				Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D, 0.25f);
				// The sticky vector is an offset, so it is added to the body position to get a
				// world position.
				targetPosition = self.bodyPosition + stickyVec;
			} else {
				targetPosition = targetWeakPointPos;
			}
			attackCount = info.attackCount;
			attackInfoForResetTotalHP = info;
		}

		void CrashSkullTowerSword (Figure self, SkullTower target)
		{
			TestAttackType (self, AttackType.Sword);
			// weakPointからboxColliderで一番近い座標を求める
			Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D);
			targetPosition = self.bodyPosition + stickyVec;
			// Skull tower hits always count once, whatever info says.
			attackCount = 1;
		}

		void CrashRockSword (Figure self, int attackcount, Rock target)
		{
			TestAttackType (self, AttackType.Sword);
			// weakPointからboxColliderで一番近い座標を求める
			Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D, -target.velocity.magnitude * 0.5f);
			targetPosition = self.bodyPosition + stickyVec;
			attackCount = attackcount;
		}

		void ManualSword (Figure self, AttackInfo info)
		{
			TestAttackType (self, AttackType.Sword);
			
			float y = 0.0f;
			// The aim point is one unit ahead at body height, with the side set by the integer
			// value of the facing enum.
			targetPosition = self.bodyPosition + new Vector2 (1.0f * (int)self.facing, y);
			// The hit count is randomized instead of being taken from info.
			attackCount = ActionUtil.RandomRangeInt (1, 3);
			attackInfoForResetTotalHP = info;
		}

		void AttackBow (Figure self, int attackcount, BulletInfo bullet, Figure target)
		{
			TestAttackType (self, AttackType.Bow);

			// The aim point is the weak point's center; the launch angle is worked out later by
			// the bow state from bulletInfo.
			targetPosition = target.weakPoint.boxCollider2D.bounds.center;
			bulletInfo = bullet;
			attackCount = attackcount;
		}

		void CrashSkullTowerBow (Figure self, BulletInfo bullet, SkullTower target)
		{
			TestAttackType (self, AttackType.Bow);

			targetPosition = target.weakPoint.boxCollider2D.bounds.center;
			bulletInfo = bullet;
			attackCount = 1;
		}

		void CrashRockBow (Figure self, int attackcount, BulletInfo bullet, Rock target)
		{
			TestAttackType (self, AttackType.Bow);
			targetPosition = target.weakPoint.boxCollider2D.bounds.center;
			bulletInfo = bullet;
			attackCount = attackcount;
		}

		void ManualBow (Figure self, BulletInfo bullet)
		{
			// The bow state's CalcAngle reads bulletInfo.velocity, so a manual bow attack cannot
			// proceed without a bullet.
			Log.Assert (bullet != null, "bulletが指定されていない");

			TestAttackType (self, AttackType.Bow);
			
			// Manual bow shots aim 5 units ahead and 3 units up from the body, which gives the
			// arrow an upward launch.
			targetPosition = self.bodyPosition + new Vector2 (5.0f * (int)self.facing, 3.0f);
			bulletInfo = bullet;
			attackCount = ActionUtil.RandomRangeInt (1, 3);
		}

		void AttackMagic (Figure self, Figure target)
		{
			TestAttackType (self, AttackType.Magic);
			
			// Only the magic target is set, and targetPosition is left as it was.
			magicTargetFigure = target;
		}

		void ManualMagic (Figure self)
		{
			TestAttackType (self, AttackType.Magic);
			
			// With no target, a manual cast uses the caster itself as the magic target.
			magicTargetFigure = self;
		}

		
		void AttackEnemyNormal (Figure self, AttackInfo info, Figure target)
		{
			// Enemy melee helpers set no attackCount, so it keeps its previous value.
			TestAttackType (self, AttackType.EnemyHammer);
			
			// WeaponからWeakPointのスティッキ距離
			Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D, 0.25f);
			targetPosition = self.bodyPosition + stickyVec;
			attackInfoForResetTotalHP = info;
		}

		void ManualEnemyNormal (Figure self)
		{
			TestAttackType (self, AttackType.EnemyHammer);

			// Manual enemy melee, axe, commander and boss attacks all aim 3 units ahead at body
			// height.
			targetPosition = self.bodyPosition + new Vector2 (3.0f * (int)self.facing, 0.0f);
		}
		
		void AttackEnemyAxe (Figure self, AttackInfo info, Figure target)
		{
			TestAttackType (self, AttackType.EnemyAxe);
			
			// WeaponからWeakPointのスティッキ距離
			Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D, 0.25f);
			targetPosition = self.bodyPosition + stickyVec;
			attackInfoForResetTotalHP = info;
		}
		
		void ManualEnemyAxe (Figure self)
		{
			TestAttackType (self, AttackType.EnemyAxe);

			targetPosition = self.bodyPosition + new Vector2 (3.0f * (int)self.facing, 0.0f);
		}

		void AttackEnemyCommander (Figure self, AttackInfo info, Figure target)
		{
			TestAttackType (self, AttackType.EnemyCommander);
			
			// ターゲットのポジション
			targetPosition = target.bodyPosition;
			attackInfoForResetTotalHP = info;
		}
		
		void ManualEnemyCommander (Figure self)
		{
			TestAttackType (self, AttackType.EnemyCommander);

			targetPosition = self.bodyPosition + new Vector2 (3.0f * (int)self.facing, 0.0f);
		}

		
		void AttackBoss (Figure self, AttackInfo info, Figure target)
		{
			TestAttackType (self, AttackType.EnemyBoss);
			
			// WeaponからWeakPointのスティッキ距離
			Vector2 stickyVec = ColliderUtil.StickyVector (self.figureWeapon.boxCollider2D, target.weakPoint.boxCollider2D, 0.25f);
			targetPosition = self.bodyPosition + stickyVec;
			attackCount = info.attackCount;
			attackInfoForResetTotalHP = info;
		}
		
		void ManualBoss (Figure self)
		{
			TestAttackType (self, AttackType.EnemyBoss);

			targetPosition = self.bodyPosition + new Vector2 (3.0f * (int)self.facing, 0.0f);
		}

		void AttackEnemyGun (Figure self, Figure target)
		{
			TestAttackType (self, AttackType.EnemyGun);
			
			// 自分から見てターゲットの一番近い座標(仮)
			targetPosition = ColliderUtil.ClosestBoxCollider2D (self.weaponPosition, target.weakPoint.boxCollider2D);
		}
		
		void ManualEnemyGun (Figure self)
		{
			TestAttackType (self, AttackType.EnemyGun);

			// The manual gun offset starts from the weapon position, not the body, and stays
			// level.
			targetPosition = self.weaponPosition + new Vector2 (5.0f * (int)self.facing, 0.0f);
		}

		/// <summary>
		/// Every Set method dispatches on this same attackType, so the assert fires only if a
		/// helper is reached with a type it was not written for.
		/// </summary>
		void TestAttackType (Figure figure, AttackType type)
		{
			Log.Assert (figure.figureActionController.actionParamInfo.attackType == type, "攻撃タイプが一致してない figure:{0} type:{1}", figure.figureActionController.actionParamInfo.attackType, type);
		}
		
		// 攻撃を受けた時の位置
		public Vector2 targetPosition {
			get;
			set;
		}

		// 飛び道具に渡す情報
		public BulletInfo bulletInfo {
			get;
			set;
		}

		public void ResetTotalHitHP ()
		{
			// The field is null until one of the storing helpers has run, and in that case nothing
			// is reset.
			if (attackInfoForResetTotalHP != null) {
				attackInfoForResetTotalHP.ResetHitCharacter ();
			}
		}

		// 魔法で使用するターゲット
		public Figure magicTargetFigure {
			get;
			set;
		}

		// 攻撃回数
		public int attackCount {
			get;
			set;
		}
		
	}
}
