/*
 * Shows the gacha rate dialog. create picks one of two prefabs by type. Show attaches the close
 * handlers, requests text message 10 or 11, and when the response arrives fills the labels from
 * the returned CSV before showing the dialog. Type 1 rows carry a start_date, and the last row
 * whose date has passed is used; type 2 uses the last row. Pass the same type to create and Show,
 * since each setter finds labels by its own paths, such as UR/label1 only in SetProbability2.
 */
using System;
using Prirerex;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ValriNex;

namespace Game {
    [RequireComponent(typeof(Dialog))]
    public class GachaProbability : MonoBehaviour {
        private Dialog selfDialog = null;
        private DialogParent dialogParent = null;

        /// <summary>
        /// クローズ時の処理
        /// </summary>
        public Action onClose;

        private void OnDestroy() {
        }

        private void Awake() {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
        }

        /// <summary>
        /// Both the close button and the black background come here, so either one runs onClose
        /// before the dialog is destroyed.
        /// </summary>
        private void OnBtnReturn() {
            if (onClose != null) {
                onClose();
            }
            selfDialog.HideAndDestroy();
        }

        public void EndDialog() {
            selfDialog.HideAndDestroy();
        }

        private bool IsActiveButtonGetAll() {
            return false;
        }

        public static IEnumerator coCSVLoad(string url, Action<string> end) {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                if (end != null) {
                    end(null);
                }
            } else {
                if (end != null) {
                    end(www.text);
                }
            }
        }

        /// <summary>
        /// One rate row: two labels each for R, SR and SSR, a caption, and the start_date that
        /// decides when the row applies.
        /// </summary>
        class Probability {
            public int id;
            public string start_date;
            public string r_label1;
            public string r_label2;
            public string sr_label1;
            public string sr_label2;
            public string ssr_label1;
            public string ssr_label2;
            public string caption;
        }

        private void SetProbability(string csv) {
            UILabel labelR1 = Util.FindAndGetComponent<UILabel>(gameObject, "R/label1");
            UILabel labelR2 = Util.FindAndGetComponent<UILabel>(gameObject, "R/label2");
            UILabel labelSR1 = Util.FindAndGetComponent<UILabel>(gameObject, "SR/label1");
            UILabel labelSR2 = Util.FindAndGetComponent<UILabel>(gameObject, "SR/label2");
            UILabel labelSSR1 = Util.FindAndGetComponent<UILabel>(gameObject, "SSR/label1");
            UILabel labelSSR2 = Util.FindAndGetComponent<UILabel>(gameObject, "SSR/label2");
            UILabel caption = Util.FindAndGetComponent<UILabel>(gameObject, "Texts/caption");

            // Labels are cleared first, so a null or empty csv or no matching row leaves them
            // blank.
            labelR1.text = string.Empty;
            labelR2.text = string.Empty;
            labelSR1.text = string.Empty;
            labelSR2.text = string.Empty;
            labelSSR1.text = string.Empty;
            labelSSR2.text = string.Empty;

            if (csv != null && csv.Length > 0) {
                List<Probability> probs = CSVUtil.ToObject<Probability>(csv);
                Probability pobject = null;
                // Keeps the last row in CSV order whose start_date is at or before now, so rows
                // must be listed oldest first. With rows starting at t1 < t2, a read between them
                // picks t1 and a read after t2 picks t2.
                foreach (var probability in probs) {
                    if (GameData.StringToDate(probability.start_date) <= GameData.GetNow()) {
                        pobject = probability;
                    }
                }
                if (pobject != null) {
                    labelR1.text = pobject.r_label1;
                    labelR2.text = pobject.r_label2;
                    labelSR1.text = pobject.sr_label1;
                    labelSR2.text = pobject.sr_label2;
                    labelSSR1.text = pobject.ssr_label1;
                    labelSSR2.text = pobject.ssr_label2;
                    if (pobject.caption != null && pobject.caption.Length > 0) {
                        // The stored caption holds literal backslash-r-backslash-n pairs, which
                        // become real line breaks. The caption is not cleared above, so without
                        // one the prefab's text stays.
                        caption.text = pobject.caption.Replace("\\r\\n", "\r\n");
                    }
                }
            }
            // Labels are activated in every case, even when left blank.
            labelR1.gameObject.SetActive(true);
            labelR2.gameObject.SetActive(true);
            labelSR1.gameObject.SetActive(true);
            labelSR2.gameObject.SetActive(true);
            labelSSR1.gameObject.SetActive(true);
            labelSSR2.gameObject.SetActive(true);
            caption.gameObject.SetActive(true);
        }

        class Probability2 {
            public string sr_label;
            public string ssr_label;
            public string ur_label;
            public string caption;
        }
        private void SetProbability2(string csv) {
            UILabel labelSR1 = Util.FindAndGetComponent<UILabel>(gameObject, "SR/label1");
            UILabel labelSSR1 = Util.FindAndGetComponent<UILabel>(gameObject, "SSR/label1");
            UILabel labelUR1 = Util.FindAndGetComponent<UILabel>(gameObject, "UR/label1");
            UILabel caption = Util.FindAndGetComponent<UILabel>(gameObject, "Texts/caption");

            labelSR1.text = string.Empty;
            labelSSR1.text = string.Empty;
            labelUR1.text = string.Empty;

            if (csv != null && csv.Length > 0) {
                List<Probability2> probs = CSVUtil.ToObject<Probability2>(csv);
                Probability2 pobject = null;
                // No date check: the last row wins, and an empty list leaves pobject null.
                foreach (var probability in probs) {
                    pobject = probability;
                }
                if (pobject != null) {
                    labelSR1.text = pobject.sr_label;
                    labelSSR1.text = pobject.ssr_label;
                    labelUR1.text = pobject.ur_label;
                    if (pobject.caption != null && pobject.caption.Length > 0) {
                        caption.text = pobject.caption.Replace("\\r\\n", "\r\n");
                    }
                }
            }
            labelSR1.gameObject.SetActive(true);
            labelSSR1.gameObject.SetActive(true);
            labelUR1.gameObject.SetActive(true);
            caption.gameObject.SetActive(true);
        }

        /// <summary>
        /// 確率画面を出す処理
        /// </summary>
        /// <param name="dialogparent">親</param>
        public void Show(DialogParent dialogparent = null, int type = 1) {
            // Without a parent, the active UI Effect object's UIEffectObject child is searched for
            // a DialogParent child. That child is created with unit scale when absent, and the
            // component is added if missing.
            if (dialogparent == null) {
                GameObject uiEffect = Util.FindActive("UI Effect");
                GameObject uiEffectObject = Util.Find(uiEffect, "UIEffectObject");
                GameObject dialogParentObject = Util.Find(uiEffectObject, "DialogParent", false);
                if (dialogParentObject == null) {
                    dialogParentObject = new GameObject("DialogParent");
                    dialogParentObject.transform.parent = uiEffectObject.transform;
                    dialogParentObject.transform.localScale = Vector3.one;
                }
                dialogparent = Util.AddComponentIfNotExist<DialogParent>(dialogParentObject);
            }
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);


            UIButton btn_info = Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_close");
            GeneUtil.SetButtonScale(btn_info);
            GeneUtil.SetButtonSe(btn_info, GeneSound.SE.CANCEL, false);
            GeneUtil._EventDelegate.Set(btn_info.onClick, () => { OnBtnReturn(); });
            UIButton btn_bg = Util.FindAndGetComponent<UIButton>(gameObject, "Base/BlackBG");
            GeneUtil._EventDelegate.Set(btn_bg.onClick, OnBtnReturn);
            GeneUtil.SetButtonSe(btn_bg, GeneSound.SE.CANCEL, false);


            UIButton btn_Close = Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_close");
            GeneUtil._EventDelegate.Set(btn_Close.onClick, () =>
            {
                OnBtnReturn();
            });



            ////以下共通のもの
            WebAPI web = new WebAPI();
            // Type 1 requests message 10 and any other type 11; the dialog is shown only after the
            // labels are filled from the response.
            web.TextMessage(type == 1 ? 10 : 11);
            web.RequestAllEnd(() => {
                if (type == 1) {
                    SetProbability(WebAPI._TextMessageData.message);
                }
                else {
                    SetProbability2(WebAPI._TextMessageData.message);
                }

                selfDialog.Show(dialogparent);
            });
        }

        private void OnDialogShowAnimationEnd() {

        }
        
        public static GachaProbability create(int type = 1) {
            // Any type other than 1 loads the GachaProbability2 prefab.
            if (type == 1) {
                GameObject obj = Util.ResourceInstantiate<GameObject>("UI/Dialog/GachaProbability", true);
                return Util.GetComponent<GachaProbability>(obj);
            }
            GameObject obj2 = Util.ResourceInstantiate<GameObject>("UI/Dialog/GachaProbability2", true);
            return Util.GetComponent<GachaProbability>(obj2);
        }

    }
}
