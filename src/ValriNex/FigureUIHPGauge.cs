/*
 * Shows a figure's HP bar and number. SetMaxHP, and SetHP without animation, write the gauge and
 * the label at once. SetHP with animation tweens from the gauge's current value to the new one,
 * fades the gauge in, and fades it out showDuration seconds later. The label follows the tween
 * through the gauge's change callback. Start hides the object, so the gauge stays invisible until
 * an animated change.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// キャラクタUIのHPゲージ
    /// </summary>
    public class FigureUIHPGauge : MonoBehaviour
    {
        /// <summary>
        /// ダメージゲージ数値ラベル
        /// </summary>
        UILabel gaugeLabel;
        /// <summary>
        /// ダメージゲージ
        /// </summary>
        SpriteGauge hudGauge;

        /// <summary>
        /// ダメージゲージ表示時間計測
        /// </summary>
        [Header("ダメージゲージ表示時間")]
        public float showDuration = 2f;
        
        /// <summary>
        /// Counts down the display time after an animated change. OnDestroy clears it.
        /// </summary>
        Prirerex.WaitTimerSecond waitTimer;

        Prirerex.FadeSetActive fadeSetActive;

        void Awake()
        {
            fadeSetActive = gameObject.AddComponent<Prirerex.FadeSetActive>();
            // UpdateLabel null-checks this field, so the number is skipped when no Label child is
            // found.
            gaugeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Label", false);
            hudGauge = Prirerex.Util.FindAndGetComponent<SpriteGauge>(gameObject, "Gauge", true);
            waitTimer = new WaitTimerSecond();
        }

        public void OnDestroy()
        {
            if (waitTimer != null) {
                waitTimer.Clear();
            }
        }

        void Start()
        {
            hudGauge.tweenGauge.onChangeValue += OnTweenChange;
            // Hidden from the start. Only StartAnimation shows it again, through the fade.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 最大HPをセット
        /// </summary>
        /// <param name="maxhp">Maxhp.</param>
        public void SetMaxHP(int maxhp)
        {
            hudGauge.maxValue = maxhp;
            UpdateLabel();
        }

        /// <summary>
        /// HPをセット
        /// </summary>
        /// <param name="hp">HP.</param>
        /// <param name="anim">アニメーションする</param>
        public void SetHP(int hp, bool anim)
        {
            if (anim) {
                // The start value is the gauge's current value truncated to int. For example,
                // nowValue 57.8 with hp 40 animates from 57 to 40.
                StartAnimation((int)hudGauge.nowValue, hp);
            } else {
                hudGauge.SetValue(hp);
                UpdateLabel();
            }
        }

        /// <summary>
        /// ダメージゲージ開始
        /// </summary>
        void StartAnimation(int hp1, int hp2)
        {
            hudGauge.StartAnimation(hp1, hp2);
            fadeSetActive.SetActive(true);
            // The countdown is cleared and restarted on each animated change. With showDuration 2,
            // hits at 0 s and 1.5 s schedule the hide 2 s after the second hit.
            waitTimer.Clear();
            waitTimer.Start(showDuration, (int _n) => {
                    fadeSetActive.SetActive(false);
            });
        }   
        
        /// <summary>
        /// タイトルラベルをアップデート
        /// </summary>
        void UpdateLabel()
        {
            if (gaugeLabel != null) {
                // Rounds to the nearest whole number, so a tween passing 41.6 shows 42.
                gaugeLabel.text = string.Format("{0}", Mathf.RoundToInt(hudGauge.nowValue));
            }
        }


        /// <summary>
        /// TweenゲージStart/Update
        /// </summary>
        void OnTweenChange()
        {
            UpdateLabel();
        }

        /// <summary>
        /// 作る
        /// </summary>
        public static FigureUIHPGauge Make()
        {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/FigureUIHPGauge", true);
            return Prirerex.Util.GetComponent<FigureUIHPGauge>(obj, true);
        }
    }
}
