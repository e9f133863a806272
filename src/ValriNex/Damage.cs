/*
 * Computes one hit and applies it: each Attack method records the reason and the objects involved,
 * then subtracts damage from the target's hp. Character targets go through CalcAttackCharacter,
 * which gets raw damage from CalcVirtualHitHP, divides it by three when CalcBarrierState reports
 * an active barrier, lowers hp and shield, picks the hit effect, rolls a flinch and advances the
 * attack's hit count. Crash items, the death wind and marsh use shorter inline formulas that
 * change only hp and the effect. The read-only properties then tell listeners who was hit, whether
 * it survived and how much hp was actually removed.
 */
using System;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace ValriNex
{
    /// <summary>
	/// 攻撃１本の情報 + fighter攻撃時の処理
    /// </summary>
	public class Damage
	{
        public Damage()
        {
        }

		/// <summary>
		/// プレイヤーが敵を攻撃
		/// </summary>
        public void AttackFighterToEnemy(FighterInfo fighter, EnemyInfo enemy)
        {
            // この攻撃の説明
            this.reason = Damage.Reason.FighterToEnemy;
            // Only the members matching this reason are set here; the others keep whatever an
            // earlier call on this instance left, or null on a fresh one.
            this.fighterInfo = fighter;
            this.enemyInfo = enemy;
            
            // 攻撃処理
            this.CalcAttackCharacter(fighterInfo.attackInfo, enemyInfo, 1.0f);
        }
        
        /// <summary>
        /// 敵が fighter を攻撃
        /// </summary>
        public void AttackEnemyToFighter(EnemyInfo enemy, FighterInfo fighter)
        {
            // この攻撃の説明
            this.reason = Damage.Reason.EnemyToFighter;
            this.fighterInfo = fighter;
            this.enemyInfo = enemy;
            
            // 攻撃処理
            this.CalcAttackCharacter(enemyInfo.attackInfo, fighterInfo, 1.0f);
        }
        
        /// <summary>
        /// 弾丸が fighter にあたった
        /// </summary>
		public void AttackBulletToFighter(BulletInfo bullet, FighterInfo fighter)
		{
            Prirerex.Log.Assert(bullet.attackInfo != null);
            this.reason = Damage.Reason.BulletToFighter;
            this.bulletInfo = bullet;
            this.fighterInfo = fighter;
            // The projectile's own attackInfo is passed on, so the NextHit at the end of the
            // calculation advances that object's count.
            this.CalcAttackCharacter(bullet.attackInfo, fighter, 1.0f);
        }
        
        /// <summary>
        /// ビームが fighter にあたった（敵の攻撃）
        /// </summary>
		public void AttackBeamToFighter(BeamInfo beam, FighterInfo fighter)
		{
            Prirerex.Log.Assert(beam.attackInfo != null);
            this.reason = Damage.Reason.BeamToFighter;
            this.beamInfo = beam;
            this.fighterInfo = fighter;
            this.CalcAttackCharacter(beam.attackInfo, fighter, 1.0f);
        }

        /// <summary>
        /// 破壊オブジェクトが fighter を攻撃
        /// </summary>
		public void AttackCrashItemToFighter(CrashItemInfo crashitem, FighterInfo fighter)
		{
            // この攻撃の説明
            this.reason = Damage.Reason.CrashItemToFighter;
            this.crashItemInfo = crashitem;
            this.fighterInfo = fighter;
            
            // 攻撃処理
            this.CalcAttackCharacter(crashitem.attackInfo, fighter, 1.0f);
        }

		/// <summary>
		/// プレイヤーが敵を攻撃
		/// </summary>
        public void AttackBulletToEnemy(BulletInfo bullet, EnemyInfo enemy)
        {
            // この攻撃の説明
            Prirerex.Log.Assert(bullet.attackInfo != null);
            this.reason = Damage.Reason.BulletToEnemy;
            this.bulletInfo = bullet;
            this.enemyInfo = enemy;
            
            // 攻撃処理
            this.CalcAttackCharacter(bullet.attackInfo, enemyInfo, 1.0f);
        }
        
        /// <summary>
        /// プレイヤーが敵を攻撃
        /// </summary>
        public void AttackMagicToEnemy(MagicInfo magic, EnemyInfo enemy, float attackinterval)
        {
            // この攻撃の説明
            Prirerex.Log.Assert(magic.attackInfo != null);
            this.reason = Damage.Reason.MagickToEnemy;
            this.magicInfo = magic;
            this.enemyInfo = enemy;
            
            // 攻撃処理
            this.CalcAttackCharacter(magic.attackInfo, enemy, attackinterval);
        }

        /// <summary>
        /// 弾丸が破壊オブジェクトにあたった
        /// </summary>
		public void AttackBulletToCrashItem(BulletInfo bullet, CrashItemInfo crashitem)
		{
            // この攻撃の説明
            this.reason = Damage.Reason.BulletToCrashItem;
            this.bulletInfo = bullet;
            this.crashItemInfo = crashitem;

            // 実際のダメージ計算（仮）
            virtualHitHP = bullet.attackInfo.crash;
            
            // 実際にヒットするHP
            this.hitHP = Math.Min(crashitem.hp, this.virtualHitHP);

            // ダメージ反映
            this.crashItemInfo.hp = System.Math.Max(0, this.crashItemInfo.hp - this.virtualHitHP);

            // ヒットエフェクト
            this.hitEffectID = bullet.attackInfo.hitEffect;
            
            // アタックカウントを進める
            bullet.attackInfo.NextHit();
        }

        /// <summary>
        /// プレイヤーが破壊オブジェクトを攻撃
        /// </summary>
		public void AttackFighterToCrashItem(FighterInfo fighter, CrashItemInfo crashitem)
		{
            // この攻撃の説明
            this.reason = Damage.Reason.FighterToCrashItem;
            this.fighterInfo = fighter;
            this.crashItemInfo = crashitem;
            
            // とりあえず動く用のダメージ処理を軽くつくっとく
            this.virtualHitHP = fighter.attackInfo.crash;
            // Halved with integer division when defense exceeds crash: crash 9 against defense 12
            // gives 4; equal values keep the full 9.
            if (crashitem.defense > fighter.attackInfo.crash)
            {
                this.virtualHitHP = this.virtualHitHP / 2;
            }
            
            // 実際にヒットするHP
            this.hitHP = Math.Min(crashItemInfo.hp, this.virtualHitHP);
            
            // ダメージ反映
            this.crashItemInfo.hp = System.Math.Max(0, this.crashItemInfo.hp - this.virtualHitHP);
            
            // ヒットエフェクト
            this.hitEffectID = fighter.attackInfo.hitEffect;
            
            // アタックカウントを進める
            fighter.attackInfo.NextHit();
        }

		public void AttackDeathWindToFighter(float interval, FighterInfo fighter)
		{
            // この攻撃の説明
            this.reason = Damage.Reason.TimeUpToFighter;
            // Like the marsh and crash item paths, this leaves zeroShield, barrierState and
            // kneeling untouched.
            this.fighterInfo = fighter;

            // 実際のダメージ計算（仮）
            virtualHitHP = (int)(Logic.status.stageInfo.deathWindDamagePerSecond * interval);

            // 実際にヒットするHP
            this.hitHP = Math.Min(fighter.hp, this.virtualHitHP);

            // ダメージ反映
            this.fighterInfo.hp = System.Math.Max(0, fighter.hp - this.virtualHitHP);
        
            // ヒットエフェクト
            this.hitEffectID = string.Empty;
        }
        
		public void AttackMarshToFighter(FighterInfo fighter, int attack)
		{
            // この攻撃の説明
            this.reason = Damage.Reason.MarshToFighter;
            this.fighterInfo = fighter;
            
            // The attack value is used as is, with no defense, barrier or shield step.
            virtualHitHP = attack;
            // 実際にヒットするHP
            this.hitHP = Math.Min(fighter.hp, this.virtualHitHP);
            // ダメージ反映
            this.fighterInfo.hp = System.Math.Max(0, fighter.hp - this.virtualHitHP);
            // ヒットエフェクト
            this.hitEffectID = string.Empty;
        }

        /// <summary>
        /// シールドが0になったか
        /// </summary>
		public bool zeroShield
        {
            // Set only by CalcAttackCharacter; true when the hit took the shield to zero, after
            // which the shield has already been refilled to maxShield.
            get;
            private set;
        }
        
        /// <summary>
		/// 攻撃の種類
        /// </summary>
        public Damage.Reason reason
        {
            get;
            private set;
        }

		/// <summary>
		/// Each value fixes which target isAlive reads and which of isFighterDamage and
		/// isEnemyDamage is true; the two crash item reasons make both false.
		/// </summary>
		public enum Reason
        {
            FighterToEnemy,
            FighterToCrashItem,
            EnemyToFighter,
            TimeUpToFighter,
            MarshToFighter,
            BulletToFighter,
            BeamToFighter,
            CrashItemToFighter,
            BulletToEnemy,
            BulletToCrashItem,
            MagickToEnemy,
        }
        
        /// <summary>
        /// 対象プレイヤー
        /// </summary>
        public FighterInfo fighterInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// どの敵の攻撃なのか
        /// </summary>
        public EnemyInfo enemyInfo
        {
            get;
            private set;
        }
        
        /// <summary>
        /// どの弾丸なのか
        /// </summary>
        public BulletInfo bulletInfo
        {
            get;
            private set;
        }
        
        /// <summary>
        /// どのビームなのか
        /// </summary>
        public BeamInfo beamInfo
        {
            get;
            private set;
        }
        
        /// <summary>
        /// どの魔法なのか
        /// </summary>
        public MagicInfo magicInfo
        {
            get;
            private set;
        }
        
        /// <summary>
        /// どの破壊オブジェクトなのか
        /// </summary>
        public CrashItemInfo crashItemInfo
        {
            get;
            private set;
        }
        
        /// <summary>
        /// ダメージを受けた側が健在か？
        /// </summary>
        public bool isAlive
        {
            // Reads the target's own isAlive, chosen by reason; an unknown reason logs an error
            // and returns false.
            get
            {
                switch(this.reason)
                {
                    case Reason.FighterToEnemy:
                    case Reason.BulletToEnemy:
                    case Reason.MagickToEnemy:
                        return this.enemyInfo.isAlive;
                    case Reason.EnemyToFighter:
                    case Reason.TimeUpToFighter:
                    case Reason.MarshToFighter:
                    case Reason.BulletToFighter:
                    case Reason.BeamToFighter:
                    case Reason.CrashItemToFighter:
                        return this.fighterInfo.isAlive;
                    case Reason.FighterToCrashItem:
                    case Reason.BulletToCrashItem:
                        return this.crashItemInfo.isAlive;
                    default:
                        Log.Error("不明なタイプ reason:{0}", this.reason);
                        break;
                }
                return false;
            }
        }
        
        /// <summary>
        /// プレイヤーがダメージを受けたのか
        /// </summary>
        public bool isFighterDamage
        {
            get
            {
                switch(this.reason)
                {
                    case Reason.EnemyToFighter:
                    case Reason.TimeUpToFighter:
                    case Reason.MarshToFighter:
                    case Reason.BulletToFighter:
                    case Reason.BeamToFighter:
                    case Reason.CrashItemToFighter:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        /// <summary>
        /// ダメージ相手が敵か
        /// </summary>
		public bool isEnemyDamage
        {
            get
            {
                switch(this.reason)
                {
                    case Reason.BulletToEnemy:
                    case Reason.MagickToEnemy:
                    case Reason.FighterToEnemy:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        /// <summary>
        /// きゃらが受けるダメージ ヒット数は含まない
        /// </summary>
        public int virtualHitHP
        {
            // Damage before capping by remaining hp; it can exceed hitHP, and the shield loss uses
            // it rather than hitHP.
            get;
            private set;
        }
        
        /// <summary>
        /// どのバリアタイプが発動したか
        /// </summary>
        public BarrierState barrierState
        {
            // Set only on the character path; Active cuts damage to a third, while Break keeps
            // full damage and may switch the hit effect.
            get;
            private set;
        }
        
        public enum BarrierState
        {
            None,
            Active,
            Break,
        }

        /// <summary>
        /// きゃらに実際にあたる計算結果HP
        /// </summary>
        public int hitHP
        {
            // min(target hp before the hit, virtualHitHP), so it is never more than the hp
            // actually lost.
            get;
            private set;
        }
        
        /// <summary>
        /// 出すヒットエフェクト
        /// </summary>
        public string hitEffectID
        {
            get;
            private set;
        }

        /// <summary>
        /// ひるむ
        /// </summary>
        public bool kneeling
        {
            get;
            private set;
        }
        
        /// <summary>
        /// IsKneeling
        /// </summary>
        private bool IsKneeling(bool oldhpshort, FigureInfo damagefigure)
        {
            // No flinch if the target was already short on hp before this hit, or when the random
            // roll in 0..1 is at or below 0.5. Otherwise it flinches only if this hit made it
            // short on hp and its action params allow kneeling, so a flinch can happen only on the
            // hit that crosses into the short-hp state.
            if (oldhpshort || ActionUtil.RandomRangeFloat(0.0f, 1.0f) <= 0.50f)
            {
                return false;
            }
            return (damagefigure.nowShortHP && damagefigure.actionParamInfo.kneelingEnable);
        }
        
		/// <summary>
		/// 攻撃情報でキャラクターへの攻撃を計算する
		/// </summary>
        private void CalcAttackCharacter(AttackInfo attackinfo, FigureInfo damage, float attackinterval)
        {
            // Read before hp changes so that IsKneeling can tell whether this hit is the one that
            // made hp short.
            bool oldhpshort = damage.nowShortHP;

            // 攻撃ゲージの計算
            this.virtualHitHP = this.CalcVirtualHitHP(attackinfo, damage, attackinterval);

            // バリア発動を計算
            this.barrierState = this.CalcBarrierState(attackinfo, damage);

            // Only Active reduces damage; with Break the full amount goes through. Example: 40
            // under an active barrier becomes 13 by integer division.
            if (this.barrierState == BarrierState.Active)
            {
                this.virtualHitHP = this.virtualHitHP / 3;
            }
            
            // 実際にヒットするHP
            this.hitHP = Math.Min(damage.hp, this.virtualHitHP);
            
            // 攻撃回数を進める
            attackinfo.SetHitFigure(this.hitHP, damage);

            // ダメージ反映
            int nexthp = Math.Max(0, damage.hp - this.virtualHitHP);
            // The shield loses the same uncapped amount as hp, floored at 0; e.g. shield 30 hit
            // for 40 becomes 0.
            int nextshield = Math.Max(0, damage.shield - this.virtualHitHP);
            damage.hp = nexthp;
            damage.shield = nextshield;
            // A shield at or below zero counts as broken: zeroShield is flagged and the shield is
            // refilled to maxShield at once, so the target never stays at zero shield. A target
            // whose maxShield is 0 reports zeroShield on every hit.
            if (damage.shield <= 0)
            {
                this.zeroShield = true;
                damage.shield = damage.maxShield;
            }
            else
            {
                this.zeroShield = false;
            }

            // ヒットエフェクト
            if (this.barrierState == BarrierState.Break && 
                !string.IsNullOrEmpty(attackinfo.barrierBreakEffect))
            {
                // バリア破壊の専用エフェクトが登録ある場合
                this.hitEffectID = attackinfo.barrierBreakEffect;
            }
            else
            {
                this.hitEffectID = attackinfo.hitEffect;
            }

            // ひるみ
            this.kneeling = this.IsKneeling(oldhpshort, damage); 

            // 可能なら次のヒットにする
            attackinfo.NextHit();
        }
        
        /// <summary>
        /// 実際にはどのくらいのダメージになるか
        /// </summary>
        private int CalcVirtualHitHP(AttackInfo attackinfo, FigureInfo damage, float attackscale)
        {
            // 最初の攻撃がヒットしないようなら
            if (!attackinfo.IsAttackableFigure(damage))
            {
                // A figure the attack can't hit takes zero damage; the caller still records the
                // hit, applies 0 and advances the count.
                return 0;
            }
            
            float a;
            
            // 攻撃が防御を下回る場合は半減
            if (attackinfo.attack < damage.defense)
            {
                // Attack strictly below defense halves it; equal values keep full damage.
                a = 0.5f;
            }
            else
            // 攻撃で押し出された状態ならば
            // virtualHitHP = attack
            {
                a = 1.0f;
            }
            
            // 攻撃 = 与える力なので スタンスやHPに補正をかけない
            // 通常攻撃ではスタンス干渉しない
            float f = attackinfo.attack * a;
            
            // 踏み台の場合
            f = Mathf.Max(f - attackinfo.totalHitHPForTrample, 0.0f);

            // 連続ヒット中の補正がある場合は、このタイミングでかけたい
            f *= attackscale;
            
            // Worked example: attack 100 against defense 120 gives 50, minus a trample total of 10
            // gives 40, and times scale 1.0 gives 40. The trample subtraction floors at 0, and the
            // cast truncates toward zero.
            return (int)f;
        }
        
        /// <summary>
        /// 属性に応じて、バリアタイプを返す
        /// </summary>
        private Damage.BarrierState CalcBarrierState(AttackInfo attackinfo, FigureInfo damage)
        {
            // Only targets whose matterType is not None get a barrier.
            Damage.BarrierState state = Damage.BarrierState.None;
            
            // A fighter's attack can break the barrier: about 10% of the time when the attacker's
            // type is Sky, about 30% when the attacker's type matches the target's, and never
            // otherwise. Attacks from anything else only ever make it Active.
            if (attackinfo.fighterAttack)
            {
                // dest.matterType によって、状態が変化する
                if (damage.matterType != MatterType.None)
                {
                    state = Damage.BarrierState.Active;
                    
                    // 空の場合
                    if (attackinfo.attackFigureInfo.matterType == MatterType.Sky)
                    {
                        if (UnityEngine.Random.value <= 0.1f)
                        {
                            state = Damage.BarrierState.Break;
                        }
                    }
                    else if (attackinfo.attackFigureInfo.matterType == damage.matterType)
                    {
                        if (UnityEngine.Random.value <= 0.3f)
                        {
                            state = Damage.BarrierState.Break;
                        }
                    }
                }
            }
            else
            {
                if (damage.matterType != MatterType.None)
                {
                    state = Damage.BarrierState.Active;
                }
            }
            
            return state;
        }
    }
}
