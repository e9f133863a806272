/*
 * Keeps the shared horizontal-movement controller and the contact queries that the human action
 * states use. MoveHorizontal and MoveHorizontalWater read the controller's input sign and push the
 * body with AddForce, so its x velocity follows a set point that ramps toward the input. Their
 * running values (set point, integral, last force) live in the shared ActionParamInfo, so each
 * state that calls them carries the same ramp forward. States that set velocity directly, such as
 * GroundJump, reseed those fields first. The other methods look up features on the hand, head,
 * base or top receivers, and some check the input direction through PushesFeature.
 */
using System;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// キャラクタ行動ユーティリティ
    /// </summary>
    public static class FigureActionUtil
    {
        /// <summary>
        /// KP and KI are the proportional and integral gains. KClamp limits the summed velocity
        /// error to ±100. The force is multiplied by the body's mass, so the gains act as
        /// accelerations: for example a set point of 3, a velocity of 1 and an integral that
        /// becomes 12 give (50*2 + 1*12) * mass = 112 * mass.
        /// </summary>
        const float KP = 50f;
        const float KI = 1f;
        const float KClamp = 100.0f;

        /// <summary>
        /// 特徴物を進行方向に押しているのか
        /// </summary>
        public static bool PushesFeature(ParamAccessor a, Feature feature)
        {
            // Only the x coordinates are compared, so a feature above or below the body still
            // counts as lying on one side. Equal x, or zero input, returns false.
            UnityEngine.Vector3 selfPosition = a.controller.figure.bodyTransform.position;
            UnityEngine.Vector3 featurePosition = feature.transform.position;

            //特徴物が右にあり、右に押しているのか
            if(selfPosition.x < featurePosition.x && a.controller.horizontalMove > 0) {
                return true;
            }
            //特徴物が左にあり、左に押しているのか
            if(selfPosition.x > featurePosition.x && a.controller.horizontalMove < 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 水平移動
        /// </summary>
        public static void MoveHorizontal(ParamAccessor a)
        {
            // Only the sign of horizontalMove matters. The local actionParamInfo is used only for
            // the maxSpeed limits.
            int horizontalMove = a.controller.horizontalMove;
            ActionParamInfo actionParamInfo = a.actionParamInfo;

            //水平移動キー入力の向きが逆方向になったら、積分値をクリア
            if(a.actionParamInfo.workIntegral > 0.0f && horizontalMove < 0 ||
                a.actionParamInfo.workIntegral < 0.0f && horizontalMove > 0) {
                // When the input reverses, the integral built up in the old direction is dropped;
                // otherwise it would keep pushing against the new direction.
                a.actionParamInfo.workIntegral = 0.0f;
            }
            //水平移動キー入力の向きが逆方向になったら、目標速度を現在の速さにする
            if(a.actionParamInfo.workVelocitySetPoint > 0.0f && horizontalMove < 0 ||
                a.actionParamInfo.workVelocitySetPoint < 0.0f && horizontalMove > 0) {
                // The set point restarts from the body's real x velocity. For example, with a set
                // point of 5, a velocity of 2 and a press to the left, the set point becomes 2 and
                // then ramps down from there.
                a.actionParamInfo.workVelocitySetPoint = a.figureRigidbody2D.velocity.x;
            }

            //目標速度を上げる
            float acceleration;
            // The acceleration and airAcceleration parameters are per second. Multiplying by
            // fixedDeltaTime turns them into the largest change of the set point for one call.
            if(a.figure.grounded) {
                acceleration = a.actionParamInfo.acceleration * UnityEngine.Time.fixedDeltaTime;
            } else {
                acceleration = a.actionParamInfo.airAcceleration * UnityEngine.Time.fixedDeltaTime;
            }
            if(horizontalMove == 0) {
                // With no input the set point moves toward 0 by at most one step and never
                // overshoots. With 0.3 and a step of 0.2 it becomes 0.1, then 0.
                a.actionParamInfo.workVelocitySetPoint += Util.Clamp<float>(0.0f - a.actionParamInfo.workVelocitySetPoint, -acceleration, acceleration);
            } else if(horizontalMove > 0) {
                // With input to the right, the set point grows by one step and is then held within
                // ±maxSpeed. A set point reseeded from a fast real velocity is therefore pulled
                // back to the limit.
                a.actionParamInfo.workVelocitySetPoint = Util.Clamp<float>(a.actionParamInfo.workVelocitySetPoint + acceleration, -actionParamInfo.maxSpeed, actionParamInfo.maxSpeed);
            } else {
                a.actionParamInfo.workVelocitySetPoint = Util.Clamp<float>(a.actionParamInfo.workVelocitySetPoint - acceleration, -actionParamInfo.maxSpeed, actionParamInfo.maxSpeed);
            }

            //速度の差
            float velocityDiff = a.actionParamInfo.workVelocitySetPoint  - a.figureRigidbody2D.velocity.x;

            //積分
            a.actionParamInfo.workIntegral = Util.Clamp(a.actionParamInfo.workIntegral + velocityDiff, -KClamp, KClamp);

            //力を求める
            a.actionParamInfo.workLastForce = ((KP * velocityDiff) + (KI * a.actionParamInfo.workIntegral)) * a.figureRigidbody2D.mass;

            //加える
            a.figureRigidbody2D.AddForce(new UnityEngine.Vector2(a.actionParamInfo.workLastForce, 0.0f));

            //nanとかinfの時は処理しない、直る時もあるので
            if(Math.Abs(a.figureRigidbody2D.velocity.x) > 1.0f) {
                // The facing is changed only above 1.0 in magnitude, so the zero crossing during a
                // reversal and slow drift do not turn the figure. FloatToFacing is given Facing.L
                // as its fallback.
                Facing facing = ActionUtil.FloatToFacing(a.figureRigidbody2D.velocity.x, Facing.L);
                a.figure.SetFacing(facing);
            }
        }

        /// <summary>
        /// 水平移動
        /// </summary>
        public static void MoveHorizontalWater(ParamAccessor a)
        {
            // Uses the same controller as MoveHorizontal, with waterAcceleration and waterMaxSpeed
            // and no ground or air split. The integral and set point are not reset when the input
            // reverses, so in water the figure turns by ramping through zero.
            int horizontalMove = a.controller.horizontalMove;
            ActionParamInfo actionParamInfo = a.actionParamInfo;

            //目標速度を上げる
            float acceleration = a.actionParamInfo.waterAcceleration * UnityEngine.Time.fixedDeltaTime;
            if(horizontalMove == 0) {
                a.actionParamInfo.workVelocitySetPoint += Util.Clamp<float>(0.0f - a.actionParamInfo.workVelocitySetPoint, -acceleration, acceleration);
            } else if(horizontalMove > 0) {
                a.actionParamInfo.workVelocitySetPoint = Util.Clamp<float>(a.actionParamInfo.workVelocitySetPoint + acceleration, -actionParamInfo.waterMaxSpeed, actionParamInfo.waterMaxSpeed);
            } else {
                a.actionParamInfo.workVelocitySetPoint = Util.Clamp<float>(a.actionParamInfo.workVelocitySetPoint - acceleration, -actionParamInfo.waterMaxSpeed, actionParamInfo.waterMaxSpeed);
            }

            //速度の差
            float velocityDiff = a.actionParamInfo.workVelocitySetPoint  - a.figureRigidbody2D.velocity.x;

            //積分
            a.actionParamInfo.workIntegral = Util.Clamp(a.actionParamInfo.workIntegral + velocityDiff, -KClamp, KClamp);

            //力を求める
            a.actionParamInfo.workLastForce = ((KP * velocityDiff) + (KI * a.actionParamInfo.workIntegral)) * a.figureRigidbody2D.mass;

            //加える
            a.figureRigidbody2D.AddForce(new UnityEngine.Vector2(a.actionParamInfo.workLastForce, 0.0f));

            //nanとかinfの時は処理しない、直る時もあるので
            if(Math.Abs(a.figureRigidbody2D.velocity.x) > 0.5f) {
                // In water the facing follows the velocity from a lower speed, 0.5, than on land.
                Facing facing = ActionUtil.FloatToFacing(a.figureRigidbody2D.velocity.x, Facing.L);
                a.figure.SetFacing(facing);
            }
        }

        /// <summary>
        /// 壁よじ登りに入るかの判定
        /// </summary>
        public static Feature PushesWallClingFeature(ParamAccessor a)
        {
            // The WallCling lookup is also gated by climbUpEnable. The hand receiver's feature is
            // returned only while the input pushes toward it.
            if(!a.actionParamInfo.climbUpEnable) {
                return null;
            }
            Feature feature = a.featureReceivers.receiverHand.FindEnterFromType(FeatureType.WallCling);
            if(feature == null) {
                return null;
            }
            if(PushesFeature(a, feature)) {
                return feature;
            }
            return null;
        }

        /// <summary>
        /// わきの下で移動できるかの判定
        /// </summary>
        public static Feature PushesClimbUpFeature(ParamAccessor a)
        {
            // Same gate, lookup and direction check as the wall-cling case, but for a WallClimbUp
            // feature. The flag is read through a.controller.actionParamInfo.
            if(!a.controller.actionParamInfo.climbUpEnable) {
                return null;
            }
            Feature feature = a.featureReceivers.receiverHand.FindEnterFromType(FeatureType.WallClimbUp);
            if(feature == null) {
                return null;
            }
            if(PushesFeature(a, feature)) {
                return feature;
            }
            return null;
        }

        /// <summary>
        /// Unlike PushesClimbUpFeature, this returns the hand receiver's WallClimbUp feature on
        /// contact alone, whatever the input direction.
        /// </summary>
        public static Feature TrouchesClimbUpFeature(ParamAccessor a)
        {
            if(!a.actionParamInfo.climbUpEnable) {
                return null;
            }
            Feature feature = a.featureReceivers.receiverHand.FindEnterFromType(FeatureType.WallClimbUp);
            if(feature != null) {
                return feature;
            }
            return null;
        }

        /// <summary>
        /// Checks for water at the base receiver. HeadTouchWater and HeadInWater make the same
        /// check at the head and top receivers.
        /// </summary>
        public static bool InWater(ParamAccessor a)
        {
            return a.figure.featureReceivers.receiverBase.EnteredFeatureType(FeatureType.Water);
        }

        public static bool HeadTouchWater(ParamAccessor a)
        {
            return a.controller.figure.featureReceivers.receiverHead.EnteredFeatureType(FeatureType.Water);
        }

        public static bool HeadInWater(ParamAccessor a)
        {
            return a.controller.figure.featureReceivers.receiverTop.EnteredFeatureType(FeatureType.Water);
        }

        /// <summary>
        /// Returns a hang feature only when the figure's hangEnable and the feature's own
        /// hangEnable are both set. GroundFall uses this test to enter GroundHang, and
        /// GroundHang.OnActive asserts that it succeeds.
        /// </summary>
        public static FeatureHang TouchHangFeature(ParamAccessor a)
        {
            if(!a.actionParamInfo.hangEnable) {
                return null;
            }
            FeatureHang featureHang = a.featureReceivers.receiverHead.FindEnter<FeatureHang>();
            if(featureHang == null || !featureHang.hangEnable ) {
                return null;
            }

            return featureHang;
        }
    }
}
