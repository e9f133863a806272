/*
 * Holds a figure's overhead UI under a child named Scale, whose x scale is flipped so everything
 * under it mirrors with the figure's facing. The passive skill balloon and the HP gauge are
 * created on demand, at most once each, and parented under that Scale child so they flip with it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// キャラクタUI
    /// </summary>
    public class FigureUI : MonoBehaviour
    {
        Facing mFacing;

        /// <summary>
        /// スケーリング用のトランスフォーム
        /// </summary>
        Transform scaleTransform;

        void Awake()
        {
            scaleTransform = Prirerex.Util.Find(gameObject, "Scale", true).transform;
            // Facing starts as R without any write to the scale. The setter therefore treats the
            // current Scale as right-facing, and a first assignment of R changes nothing.
            mFacing = Facing.R;
        }

        /// <summary>
        /// 向きをセットする
        /// </summary>
        /// <value>The facing.</value>
        public Facing facing
        {
            get {
                return mFacing;
            }
            set {
                // Equal values return early, so the scale is written only on a real change. Any
                // value other than R mirrors with x set to -1.
                if (mFacing == value) {
                    return;
                }
                mFacing = value;
                if (mFacing == Facing.R) {
                    scaleTransform.localScale = new Vector3(1, 1, 1);
                } else {
                    scaleTransform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }

        /// <summary>
        /// パッシブスキルボールーンを表示
        /// </summary>
        /// <value>The passive skill balloon.</value>
        public PassiveSkillBalloon passiveSkillBalloon { get; private set; }

        /// <summary>
        /// パッシブスキル吹き出しを作る
        /// </summary>
        public void MakePassiveSkillBalloon() {
            // A second call keeps the existing balloon instead of creating another.
            if (passiveSkillBalloon != null) {
                return ;
            }
            passiveSkillBalloon = PassiveSkillBalloon.Make();
            Prirerex.Util.AddChildKeepLocalParam(scaleTransform.gameObject, passiveSkillBalloon.gameObject);
        }

        /// <summary>
        /// HPゲージ
        /// </summary>
        /// <value>The hp gauge.</value>
        public FigureUIHPGauge hpGauge { get; private set; }

        /// <summary>
        /// HPゲージを作る
        /// </summary>
        public void MakeHPGauge()
        {
            // A second call keeps the existing gauge instead of creating another.
            if (hpGauge != null) {
                return ;
            }
            hpGauge = FigureUIHPGauge.Make();
            Prirerex.Util.AddChildKeepLocalParam(scaleTransform.gameObject, hpGauge.gameObject);
        }

        /// <summary>
        /// キャラクタUIを作る
        /// </summary>
        public static FigureUI Make(GameObject parent)
        {
            // Loads the FigureUI prefab from Resources, parents it under the given object, and
            // returns its FigureUI component.
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/FigureUI", true);
            Prirerex.Util.AddChildKeepLocalParam(parent, obj);
            return Prirerex.Util.GetComponent<FigureUI>(obj, true);
        }
    }
}
