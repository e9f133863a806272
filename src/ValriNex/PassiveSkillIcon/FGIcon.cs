/*
 * One line of the passive skill list: a UILabel plus a fade wrapper on the UI child. Show fades
 * the line in and schedules Hide after the given number of seconds. Hide clears that countdown and
 * fades the line out.
 */
using UnityEngine;

namespace ValriNex.PassiveSkillIcon
{
    /// <summary>
    /// パッシブスキルアイコン
    /// </summary>
    public class FGIcon : MonoBehaviour
    {
        UILabel uiLabel;
        // ---------------------------------------------------
        // 表示させるラベルサイズ分のY幅
        [Header("表示要素の高さ")]
        public float nHeight = 138f;

        /// <summary>
        /// FGIconのアクセサ
        /// </summary>
        public string text {
            // Both accessors look the label up when it has not been cached, so text can be read or
            // written even before Awake has run on this object.
            get {
                if (uiLabel == null) {
                    uiLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Label", true);
                }
                return uiLabel.text;
            }
            set{
                if (uiLabel == null) {
                    uiLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Label", true);
                }
                uiLabel.text = value;
            }
        }

        Prirerex.FadeSetActive fadeSetActive;

        void Awake()
        {
            waitTimer = new LogicWaitTimer();
            uiLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Label", true);
            // Adds a FadeSetActive to the UI child only if one is not already there.
            fadeSetActive = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.FadeSetActive>(gameObject, "UI");
        }

        void Start()
        {
            // Starts fully transparent and inactive, so the first Show fades in from nothing.
            fadeSetActive.alpha = 0f;
            fadeSetActive.SetActive(false);
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Show(float dulation)
        {
            fadeSetActive.SetActive(true);
            waitTimer.Start(dulation, (int _n) => {
                    Hide();
            });
        }

        LogicWaitTimer waitTimer;
        /// <summary>
        /// 非表示
        /// </summary>
        public void Hide()
        {
            waitTimer.Clear();
            fadeSetActive.SetActive(false);
        }
    }
}
