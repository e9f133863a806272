/*
 * Base for the ground, water and wall attitudes, each of which holds the figure's states for one
 * kind of surroundings. FigureActionController asks the current attitude for its attack, jump,
 * damage and dead states. The defaults here log an error and return null, so an attitude must
 * override each accessor it supports.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    // 挙動の差違---------------------------------------------------------------------
    public abstract class Attitude : ActionState
    {
        public Attitude(ParamAccessor param) : base(param) { }

        public bool transitionCheck { get; set; }
        public virtual AttackState attackState { get { Log.Error(); return null; } }
        public virtual JumpState jumpState { get { Log.Error(); return null; } }
        public virtual DamageState damageState { get { Log.Error(); return null; } }
        public virtual DeadState deadState { get { Log.Error(); return null; } }

        /// <summary>
        /// Builds the attack state matching the figure's attackType and links it to nextstate, the
        /// state it goes to when the attack ends.
        /// </summary>
        protected AttackState MakeAttackState(StateNode nextstate)
        {
            AttackState result = null;

            switch (a.actionParamInfo.attackType)
            {
            case AttackType.Sword:
                result = new AttackSword(a);
                break;
            case AttackType.Bow:
                result = new AttackBow(a);
                break;
            case AttackType.EnemyGun:
                result = new AttackEnemyGun(a);
                break;
            case AttackType.Magic:
                result = new AttackMagic(a);
                break;
            case AttackType.EnemyHammer:
                result = new AttackEnemyHammer(a);
                break;
            case AttackType.EnemyBoss:
                result = new AttackEnemyBoss(a);
                break;
            case AttackType.EnemyAxe:
                result = new AttackEnemyAxe(a);
                break;
            case AttackType.EnemyCommander:
                result = new AttackEnemyCommander(a);
                break;
            default:
                Log.Error("不明な攻撃タイプ attackType:{0}", a.actionParamInfo.attackType);
                break;
            }
            result.nextState = nextstate;
            return result;
        }
        /// <summary>
        /// An attitude acts as a container, so it reports None as its own action type.
        /// </summary>
        public override FigureActionStateType GetFigureActionStateType() { return FigureActionStateType.None; }

        public abstract bool IsHitEdge(StageEdge edge);
        /// <summary>
        /// FigureActionController.figureWhereType switches on this value.
        /// </summary>
        public abstract AttitudeType GetAttitudeType();
    }
}
