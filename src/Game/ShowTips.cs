/*
 * Cycles loading tips on a label while the component is enabled. Enabling starts a coroutine that
 * shuffles the tip list and then loops forever: it fades a tip in, holds it, fades it out and
 * moves on. Disabling or destroying the component clears the coroutine, and LoadingUI toggles
 * enabled to start and stop the cycle. The tip list is parsed from CSV once and shared by all
 * instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    [RequireComponent(typeof(UILabel))]
    public class ShowTips : MonoBehaviour
    {
        public class TipsRow {
            public string tipsText;
        }

        /// <summary>
        /// Static, so the first instance to run parses its asset and every later instance reuses
        /// that list, even one with a different tipsTextAsset.
        /// </summary>
        static List<TipsRow> tipsData = null;

        [Header("TIPSデータを持つCSVファイル")]
        public TextAsset tipsTextAsset;

        [Header("TIPS表示切替間隔")]
        public float tipsUpdateInterval = 7.0f;

        [Header("TIPSフェード時間")]
        public float tipsFadeDuration = 0.5f;

        FrameCoroutine tipsFrameCoroutine;

        UILabel uiTipsLabel;

        void Awake()
        {
            uiTipsLabel = Util.GetComponent<UILabel>(gameObject, true);

            tipsFrameCoroutine = new FrameCoroutine();
        }


        void OnDestroy()
        {
            if(tipsFrameCoroutine != null)
                tipsFrameCoroutine.Clear();
        }

        void OnEnable()
        {
            tipsFrameCoroutine.Start(TipsShowCoroutine());
        }


        /// <summary>
        /// Clearing here stops the endless loop; the next OnEnable starts a new loop with a fresh
        /// shuffle.
        /// </summary>
        void OnDisable()
        {
            tipsFrameCoroutine.Clear();
        }


        IEnumerator TipsShowCoroutine()
        {
            if(tipsData == null)
            {
                Log.Assert(tipsTextAsset != null, "TIPSデータが指定されていません");
                tipsData = GeneCSV.ToObject<TipsRow>(tipsTextAsset.ToString());
            }

            // Fisher–Yates shuffle: position i swaps with a random index from i up to Count - 1
            // (the int Range upper bound is exclusive); the shared list is shuffled in place on
            // each enable.
            for(int i = 0; i < tipsData.Count; i++)
            {
                int n = UnityEngine.Random.Range(i, tipsData.Count);
                TipsRow tmp = tipsData[i];
                tipsData[i] = tipsData[n];
                tipsData[n] = tmp;
            }

            float time = 0.0f;
            int tipsindex = 0;
            uiTipsLabel.alpha = 0.01f;
            while(true)
            {
                //アルファを1.0fまで上げる
                uiTipsLabel.text = tipsData[tipsindex].tipsText;
                // Wraps around the list; with 3 tips, the order is 0, 1, 2, 0 and so on.
                tipsindex = (tipsindex + 1) % tipsData.Count;
                time = 0.0f;
                while(time < tipsFadeDuration)
                {
                    // Lerps alpha from 0.01 to 1 over tipsFadeDuration; the fade-out below runs
                    // the same curve in reverse.
                    uiTipsLabel.alpha = Mathf.Lerp(0.01f, 1.0f, time / tipsFadeDuration);

                    time += Time.deltaTime;

                    yield return 0;
                }

                //指定時間だけアルファをキープ
                time = 0.0f;
                // With the defaults, each tip takes 0.5 + 7.0 + 0.5 = 8 s from fade-in to
                // fade-out.
                while(time < tipsUpdateInterval)
                {
                    time += Time.deltaTime;
                    yield return 0;
                }

                //アルファを0.01fまで落とす
                time = 0.0f;
                while(time < tipsFadeDuration)
                {
                    uiTipsLabel.alpha = Mathf.Lerp(1.0f, 0.01f, time / tipsFadeDuration);

                    time += Time.deltaTime;

                    yield return 0;
                }
             }
        }
    }
}
