/*
 * Builds the text lines of a passive skill balloon and plays them through the FGIconParent found
 * among its children. Lines are added one at a time with AddText, or for a set of stat bonuses
 * with AddParam. Each line is a name followed by a signed amount. Show plays the added lines in
 * order and then calls the end action. Make loads the balloon prefab from Resources.
 */
using UnityEngine;
using System;

namespace ValriNex
{
    /// <summary>
    /// パッシブスキル表示の吹き出し
    /// </summary>
    public class PassiveSkillBalloon : MonoBehaviour
    {
        // パッシブスキル表示親オブジェクト
        ValriNex.PassiveSkillIcon.FGIconParent fgIconParent;

        LogicWaitTimer delayTimer;

        void Awake()
        {
            fgIconParent = Prirerex.Util.GetCompontInChildren<ValriNex.PassiveSkillIcon.FGIconParent>(gameObject, true);
            delayTimer = new LogicWaitTimer();
        }

        void OnDestroy()
        {
            if (delayTimer != null) {
                delayTimer.Clear();
                delayTimer = null;
            }
        }

        /// <summary>
        /// パッシブスキル名など何かを文字列を追加
        /// </summary>
        public void AddText(string text, int n)
        {
            // The line is appended after any already added, and shows up only on the next Show.
            fgIconParent.AddText(MakeText(text, n));
        }

        /// <summary>
        /// 総合値パラメータを文字列を追加
        /// </summary>
        public void AddParam(FighterParam fighterparam)
        {
            // Only non-zero bonuses become lines, always in this fixed order. For example,
            // addAttack 5 and addJump -2 produce two lines, attack first.
            if (fighterparam.addAttack != 0) {
                fgIconParent.AddText(MakeText("攻撃力", fighterparam.addAttack));
            }
            if (fighterparam.addDefense != 0) {
                fgIconParent.AddText(MakeText("防御力", fighterparam.addDefense));
            }
            if (fighterparam.addRun != 0) {
                fgIconParent.AddText(MakeText("走力", fighterparam.addRun));
            }
            if (fighterparam.addCrash != 0) {
                fgIconParent.AddText(MakeText("破壊力", fighterparam.addCrash));
            }
            if (fighterparam.addJump != 0) {
                fgIconParent.AddText(MakeText("跳力", fighterparam.addJump));
            }
            if (fighterparam.addSwim != 0) {
                fgIconParent.AddText(MakeText("泳力", fighterparam.addSwim));
            }
            if (fighterparam.addClimb != 0) {
                fgIconParent.AddText(MakeText("登壁力", fighterparam.addClimb));
            }
            if (fighterparam.addCritical != 0) {
                fgIconParent.AddText(MakeText("天撃", fighterparam.addCritical));
            }
        }

        // ステータス名 増減値
        string MakeText(string str, int n)
        {
            // The three format sections give +5 for positive, -3 for negative and 0 for zero. A
            // line therefore reads as the name, a space, and the signed number.
            return string.Format("{0} {1:+0;-0;0}", str, n);
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Show(Action end)
        {
            // The end action is handed to the parent, which calls it after the last line's display
            // interval.
            fgIconParent.Show(end);
        }

        /// <summary>
        /// パッシブスキル吹き出しを作る
        /// </summary>
        public static PassiveSkillBalloon Make() {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/FighterPowerUp/PassiveSkillBalloon", true);
            return Prirerex.Util.GetComponent<PassiveSkillBalloon>(obj, true);
        }

    }
}
