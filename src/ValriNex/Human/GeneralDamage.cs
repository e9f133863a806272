/*
 * Routes damage to the right concrete damage state. On activation it picks one of its four
 * children from the figure's kneeling flag and the damage type, copies its parameters to that
 * child and makes the child current. While it is active it switches off the enclosing Attitude's
 * transitionCheck, so the attitude's per-step checks, such as GroundAttitude's switch into water,
 * cannot pull the figure out mid-damage. OnDeactive switches the check back on.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 振り分けダメージ
    /// </summary>
    public class GeneralDamage : DamageState
    {
        #region states

        /// <summary>
        /// The children are built once. DetectDamageState finds them again by type.
        /// </summary>
        public GeneralDamage(ParamAccessor param)
        : base(param)
        {
            var generalDamage = new DamageNormal(param);
            var timeUpDamage = new DamageTimeUp(param);
            var magicDamage = new DamageMagic(param);
            var kneelingDamage = new DamageKneeling(param);

            AddChildNode(generalDamage);
            AddChildNode(timeUpDamage);
            AddChildNode(magicDamage);
            AddChildNode(kneelingDamage);
        }

        public override void OnActive(StateTransitionInfo info)
        {
            Log.Assert(damageActionInfo != null, "hitObjectTransformが指定されていない");
            //親に遷移させないように
            FindParent<Attitude>(true).transitionCheck = false;

            //入ってきたHitStateによるタイプ付けしてそれを実行する
            DamageState next = DetectDamageState();
            // The chosen child receives this state's parameters before it becomes current.
            ParamCopyTo(next);
            next.SetCurrent(null);
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            //親に遷移させないように
            FindParent<Attitude>(true).transitionCheck = true;
        }

        #endregion

        private DamageState DetectDamageState()
        {
            // Kneeling takes priority: a kneeling figure always goes to DamageKneeling, whatever
            // the damage source.
            if(a.figure.kneeling) {
                return GetChild<DamageKneeling>(true);
            }

            // Hits from figures, bullets, beams and crash items share DamageNormal. Time-up and
            // marsh share DamageTimeUp. Any other type is logged and gives null.
            switch(damageActionInfo.damageType) {
                case DamageActionInfo.DamageType.FromFigure :
                case DamageActionInfo.DamageType.FromBullet :
                case DamageActionInfo.DamageType.FromBeam :
                case DamageActionInfo.DamageType.FromCrashItem :
                    return GetChild<DamageNormal>(true);
                case DamageActionInfo.DamageType.FromMagic :
                    return GetChild<DamageMagic>(true);
                case DamageActionInfo.DamageType.FromTimeUp :
                case DamageActionInfo.DamageType.FromMarsh :
                    return GetChild<DamageTimeUp>(true);
                default :
                    Log.Error("不明なタイプ type:{0}", damageActionInfo.damageType);
                    break;
            }
            return null;
        }
    }
}
