/*
 * Groups every state a figure uses on land, including jumping, falling and hanging above it, under
 * one attitude that defaults to GroundStandWalk. Activation registers it as the controller's
 * currentAttitude, turns transitionCheck on and runs FixedUpdate at once, so a figure that enters
 * while already in water moves to WaterAttitude immediately. Damage and death states turn
 * transitionCheck off while they run, which stops that water switch. The Attitude overrides expose
 * its jump, attack, damage and dead states, and limit which stage edges apply according to whether
 * the figure is grounded.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 地上アティチュード
    /// </summary>
    public class GroundAttitude : Attitude
    {
        #region states

        public GroundAttitude(ParamAccessor param)
        : base(param)
        {
            var groundStandWalk = new GroundStandWalk(param);
            var groundJump = new GroundJump(param);
            var groundFall = new GroundFall(param);
            var groundLanding = new GroundLanding(param);
            var groundHang = new GroundHang(param);
            var attack = MakeAttackState(groundStandWalk);
            var groundNormalDead = new GroundNormalDead(param);
            var generalDamage = new GeneralDamage(param);
            var groundBrake = new GroundBrake(param);
            var fighterEntry = new GroundFighterEntry(param);
            var groundFighterGacha = new GroundFighterGacha(param);
            var groundRevival = new GroundRevival(param);
            var groundChantMagic = new GroundChantMagic(param);
            var groundKneeling = new GroundKneeling(param);
            var groundKneelingDead = new GroundKneelingDead(param);
            var groundFatata = new GroundFatata(param);

            // GeneralDamage is given this attitude's states for surviving, for a normal death and
            // for a kneeling death.
            generalDamage.aliveState = groundStandWalk;
            generalDamage.normalDeadState = groundNormalDead;
            generalDamage.kneelingDeadState = groundKneelingDead;

            AddChildNode(groundStandWalk);
            AddChildNode(groundJump);
            AddChildNode(groundFall);
            AddChildNode(groundLanding);
            AddChildNode(attack);
            AddChildNode(groundNormalDead);
            AddChildNode(generalDamage);
            AddChildNode(groundHang);
            AddChildNode(groundBrake);
            AddChildNode(fighterEntry);
            AddChildNode(groundFighterGacha);
            AddChildNode(groundRevival);
            AddChildNode(groundChantMagic);
            AddChildNode(groundKneeling);
            AddChildNode(groundKneelingDead);
            AddChildNode(groundFatata);
        }

        /// <summary>
        /// When the attitude itself is made current, GroundStandWalk is the child returned.
        /// </summary>
        public override StateNode OnForwardCurrentTask(StateTransitionInfo info)
        {
            return GetChild<GroundStandWalk>(true);
        }

        public override void OnActive(StateTransitionInfo info)
        {
            a.controller.currentAttitude = this;
            transitionCheck = true;
            // Running the check here, instead of waiting for the next physics step, handles a
            // figure that is already in water on entry.
            FixedUpdate();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            // The controller keeps no stale attitude while this one is inactive.
            a.controller.currentAttitude = null;
        }

        public override void FixedUpdate()
        {
            // This is the only check the attitude makes itself. It is skipped while
            // transitionCheck is false, which GeneralDamage, GroundNormalDead and
            // GroundKneelingDead set during their runs.
            if(transitionCheck && FigureActionUtil.InWater(a)) {
                GetSibling<WaterAttitude>(true).SetCurrent(null);
                return;
            }
        }

        #endregion

        #region Attitude

        /// <summary>
        /// Each property looks its child up by type, so a replaced child is picked up without a
        /// stored field.
        /// </summary>
        public override AttackState attackState {
            get {
                return GetChild<AttackState>(true);
            }
        }

        public override JumpState jumpState {
            get {
                return GetChild<GroundJump>(true);
            }
        }

        public override DamageState damageState {
            get {
                return GetChild<DamageState>(true);
            }
        }

        public override DeadState deadState {
            get {
                return GetChild<GroundNormalDead>(true);
            }
        }

        /// <summary>
        /// Ground edges count only while grounded. Cling, jump, extended-jump and hang edges count
        /// only while airborne. Any other edge type never counts.
        /// </summary>
        public override bool IsHitEdge(StageEdge edge)
        {
            switch(edge.edgeAttribute.edgeType) {
                case EdgeType.Ground :
                    return a.figure.grounded;
                case EdgeType.ClingUp :
                case EdgeType.ClingDown :
                case EdgeType.Jump :
                case EdgeType.JumpExtend :
                case EdgeType.Hang:
                return !a.figure.grounded;

                default:
                return false;
            }
        }

        public override AttitudeType GetAttitudeType()
        {
            return AttitudeType.Ground;
        }

        #endregion
    }
}
