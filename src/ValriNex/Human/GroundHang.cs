/*
 * Hangs the figure from a touched hang feature. On entry the feature's parent is cloned, its
 * children are disabled for hanging and it is made non-kinematic. The figure is then joined to the
 * feature's body with a hinge joint, and its pins transform is moved to the head receiver. Leaving
 * restores the pins transform, removes the joint, resets the controller's enable flags and drops
 * and destroys the hang parent. The state ends on its own only when the figure becomes grounded.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// ぶら下がり
    /// </summary>
    public class GroundHang : ActionState
    {
        FeatureHangParent featureHangParent;
        Transform oldPinsTransform;
        FeatureHang featureHang;

        #region states

        public GroundHang(ParamAccessor param)
        : base(param)
        {
        }

        public override void OnActive(StateTransitionInfo info)
        {
            // Depends on the caller having checked TouchHangFeature. GroundFall enters this state
            // only after that check passes.
            featureHang = FigureActionUtil.TouchHangFeature(a);
            //ハンギング部分にタッチしてない
            Log.Assert(featureHang != null, "ぶら下がり部分にタッチしてない");
            //materializeの状態によってViewが変わるので、同じになるよう
            featureHang.featureHangParent.Clone();
            featureHangParent = featureHang.featureHangParent;

            // Saved here and restored in OnDeactive.
            oldPinsTransform = a.figure.pinsTransform;
            a.figure.pinsTransform = a.figure.featureReceivers.receiverHead.transform;
            Log.Assert(a.figure.pinsTransform != null, "receiverHead.transform is null");

            //ジャンプ可能
            a.controller.jumpEnable = true;

            //親をオブジェクトから切り離しているので、なんもしなくてよい
            featureHangParent.SetHangEnableChildren(false);
            // The parent must stop being kinematic so it can swing once the figure is joined to
            // it.
            featureHangParent.ClearKinematic();
            a.figure.ConnectHingeJoint(featureHang.rigidbody2D);

            a.figure.PlayAnimation("Hang");
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            a.figure.pinsTransform = oldPinsTransform;
            a.figure.ClearHingeJoint();

            // Called after the pins transform is restored and the joint is removed.
            a.controller.ResetEnableFlg();

            // Each hang object is used once: leaving the state drops and destroys it.
            featureHangParent.FallAndDestroy();
        }

        public override void FixedUpdate()
        {
            // Grounded is the only exit this state checks. Other exits come from outside.
            if(a.figure.grounded) {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
            }
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Hang;
        }
    }
}
