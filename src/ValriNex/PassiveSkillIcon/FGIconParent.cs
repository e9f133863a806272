/*
 * Plays a list of passive skill lines as a rising stack. AddText clones the inactive FGIcon
 * template child, sets the clone's text, and draws it above the existing widgets. Show hides every
 * line and restarts a single coroutine. That coroutine shows the lines one at a time at the
 * origin. Between lines it eases the lines already shown upward by one nHeight step, so the newest
 * line sits at the bottom. The end action runs after the last line's interval.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex.PassiveSkillIcon
{
    /// <summary>
    /// パッシブスキルアイコン表示親オブジェクト
    /// </summary>
    public class FGIconParent : MonoBehaviour
    {
        FGIcon fgIconSrc;

        List<FGIcon> fgIconList;

        // 常駐コルーチン
        FrameCoroutine frameCoroutine;

        // --------------------------------------
        // 毎回の表示間隔
        [Range(0.01f, 3f)]
        [Header("項目表示間隔")]
        public float showInterval;

        // --------------------------------------
        // 移動アニメーション時間
        [Header("移動アニメーション時間")]
        [Range(0.01f, 3f)]
        public float moveDulation;

        // --------------------------------------
        // 項目表示時間
        [Header("項目表示時間")]
        [Range(0.01f, 3f)]
        public float showTime;

        void Awake () {
            fgIconSrc = Prirerex.Util.FindAndGetComponent<FGIcon>(gameObject, "FGIcon", true);
            // The template stays inactive and is only ever cloned.
            fgIconSrc.gameObject.SetActive(false);

            fgIconList = new List<FGIcon>();
            frameCoroutine = new FrameCoroutine();
        }

        public void AddText(string text)
        {
            int nowDepth;
            // Reads the highest widget depth currently under this object so the new line draws
            // above all earlier ones.
            Prirerex.PanelUtil.GetMaxWidgetDepth(gameObject, out nowDepth);

            GameObject icon = GameObject.Instantiate(fgIconSrc.gameObject) as GameObject;
            icon.SetActive(true);

            FGIcon fgicon = Prirerex.Util.GetComponent<FGIcon>(icon, true);
            fgicon.text = text;
            Prirerex.Util.AddChildIdentity(gameObject, icon);
            fgIconList.Add(fgicon);
            // The clone's widget depths start one above that maximum.
            Prirerex.PanelUtil.SetStartAtWidgetDepth(icon, nowDepth + 1);
        }

        /// <summary>
        /// 表示開始
        /// </summary>
        public void Show(Action end)
        {
            fgIconList.ForEach((_icon) => {
                _icon.Hide();
            });
            frameCoroutine.Clear();
            frameCoroutine.Start(ListShowCoroutine(end));
        }

        IEnumerator ListShowCoroutine(Action end)
        {
            for (int n = 0; n < fgIconList.Count; n++) {
                // Each new line appears at the local origin before the earlier lines slide up.
                fgIconList[n].transform.localPosition = Vector3.zero;
                fgIconList[n].Show(showTime);
                // 毎回の表示間隔
                float t = 0f;
                // Waits at least showInterval seconds, summed from frame deltas, before the slide
                // or the end callback.
                while (t < showInterval) {
                    t += Time.deltaTime;
                    yield return 0;
                }   
                t = 0f;
                // No slide follows the last line, because no line comes after it.
                if (n < fgIconList.Count - 1) {
                    while (t < moveDulation) {
                        for (int i = 0; i <= n; i++) {
                            Vector3 p;
                            p.x = 0f;
                            p.y = Prirerex.LerpEaseIn.Calc((n - i) * fgIconSrc.nHeight, ((n - i)  + 1) * fgIconSrc.nHeight, t / moveDulation);
                            p.z = 0f;
                            fgIconList[i].transform.localPosition = p;
                        }
                        t += Time.deltaTime;
                        yield return 0;
                    }
                }
            }
            if (end != null) {
                // Runs after the last line's showInterval. The lines may still be visible until
                // their own showTime runs out.
                end();
            }
        }
    }
}
