/*
 * Two-panel dialog, "dedicate_confirm" and "dedicate_complete". A caller sets its state with
 * setConfirm or setComplete before Show. Show activates a panel from the bConfirm and bComplete
 * flags, fills its labels and wires the buttons of both panels. OK on either panel fires onOk;
 * quit fires onCancel. Each then hides and destroys the dialog.
 */
using System;
using Prirerex;
using UnityEngine;

namespace Game {
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class DedicateDialog : MonoBehaviour {

        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;

        public Action onOk = null;
        public Action onCancel = null;

        /// <summary>
        /// Read only by Show, so they must be set before Show is called.
        /// </summary>
        bool level_up;
        int pyramid_level_next;
        int pyramid_after_level;

        bool bComplete = false;
        /// <summary>
        /// bConfirm starts true and setComplete does not clear it. After setComplete alone, Show
        /// runs the confirm block and then the complete block, and the complete block's panel
        /// toggles win.
        /// </summary>
        bool bConfirm = true;


        void OnDestroy() {

        }

        void Awake() {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
        }

        /// <summary>
        /// onOk is invoked but not cleared before hiding.
        /// </summary>
        void OnBtnOk() {
            if (onOk != null) {
                onOk();
            }

            selfDialog.HideAndDestroy();
        }

        void OnBtnReturn() {
            if (onCancel != null) {
                onCancel();
            }

            selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Closes without firing onOk or onCancel.
        /// </summary>
        public void EndDialog() {
            selfDialog.HideAndDestroy();
        }

        bool IsActiveButtonGetAll() {
            return false;
        }


        /// <summary>
        /// _pyramid_after_level is the level reached. The confirm panel shows one less as the
        /// current level: 5 shows "4" then "5". _pyramid_level_next is shown as the count.
        /// </summary>
        public void setConfirm(bool _level_up, int _pyramid_after_level, int _pyramid_level_next) {
            bConfirm = true;
            level_up = _level_up;
            pyramid_after_level = _pyramid_after_level;
            pyramid_level_next = _pyramid_level_next;
        }
        /// <summary>
        /// pyramid_level_next is left unchanged here; it only affects the confirm panel.
        /// </summary>
        public void setComplete(bool _level_up, int _pyramid_after_level) {
            bComplete = true;
            level_up = _level_up;
            pyramid_after_level = _pyramid_after_level;

        }

        public void Show(Prirerex.DialogParent dialogparent = null) {
            if (dialogparent == null) {

                GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
                GameObject uiEffectObject = Prirerex.Util.Find(uiEffect, "UIEffectObject");

                GameObject dialogParentObject = Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
                if (dialogParentObject == null) {
                    dialogParentObject = new GameObject("DialogParent");

                    dialogParentObject.transform.parent = uiEffectObject.transform;
                    dialogParentObject.transform.localScale = Vector3.one;
                }

                dialogparent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObject);


            }
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

 

            // The first toggles follow the flags; the blocks below set them again explicitly.
            Prirerex.Util.Find(gameObject, "dedicate_confirm").SetActive(bConfirm);
            Prirerex.Util.Find(gameObject, "dedicate_complete").SetActive(bComplete);
            if (bConfirm) {
                Prirerex.Util.Find(gameObject, "dedicate_confirm").SetActive(true);
                Prirerex.Util.Find(gameObject, "dedicate_complete").SetActive(false);

                UILabel label = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "dedicate_confirm/info/icon/dokurocount");

                label.text = string.Format("{0}", pyramid_level_next);

                Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "dedicate_confirm/info/message/confilm/lv_now").text = string.Format("{0}", pyramid_after_level - 1);
                Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "dedicate_confirm/info/message/confilm/lv_next").text = string.Format("{0}", pyramid_after_level);
                // With pyramid_level_next above 0, the confirm message, count and "TextKo" show,
                // and "shortage" also shows when level_up is false. With 0, only "max" shows. For
                // example, level_up false with 120 shows confirm plus shortage.
                Prirerex.Util.Find(gameObject, "dedicate_confirm/info/message/confilm").SetActive(pyramid_level_next > 0);
                Prirerex.Util.Find(gameObject, "dedicate_confirm/info/message/shortage").SetActive(!level_up && pyramid_level_next > 0);
                Prirerex.Util.Find(gameObject, "dedicate_confirm/info/icon/dokurocount").SetActive(pyramid_level_next > 0);
                Prirerex.Util.Find(gameObject, "dedicate_confirm/info/icon/TextKo").SetActive(pyramid_level_next > 0);
                Prirerex.Util.Find(gameObject, "dedicate_confirm/info/message/max").SetActive(pyramid_level_next == 0);
  
            }
            if (bComplete) {
                Prirerex.Util.Find(gameObject, "dedicate_confirm").SetActive(false);
                Prirerex.Util.Find(gameObject, "dedicate_complete").SetActive(true);
                // The "levelup" line shows only when level_up is true.
                Prirerex.Util.Find(gameObject, "dedicate_complete/info/message/levelup").SetActive(level_up);
                Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "dedicate_complete/info/message/confilm/now_lv_text").text =
                string.Format("神様Lv.が{0}になりました。", pyramid_after_level);
 

            }
            // The confirm panel's buttons are wired even when only the complete panel is visible.
            UIButton yesButtom = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "dedicate_confirm/button/btn_ok");
            UIButton noButtom = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "dedicate_confirm/button/btn_quit");
            GeneUtil.SetButtonScale(yesButtom);
            GeneUtil.SetButtonScale(noButtom);
            GeneUtil.SetButtonSe(yesButtom, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(noButtom, GeneSound.SE.CANCEL);

            // With level_up false, the yes button is disabled, so onOk can only come from the
            // quit-free complete panel or not at all.
            yesButtom.isEnabled = level_up;

            GeneUtil._EventDelegate.Set(yesButtom.onClick, () => {
                OnBtnOk();
            });
            GeneUtil._EventDelegate.Set(noButtom.onClick, () => {
                OnBtnReturn();
            });

            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "dedicate_complete/button/btn_ok");
            GeneUtil.SetButtonScale(_btnOk);
            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.CLICK);
            // The complete panel's OK also goes through OnBtnOk, so onOk fires from either panel.
            GeneUtil._EventDelegate.Set(_btnOk.onClick, () => {
                OnBtnOk();
            });


            // Dialog.Show runs only after both panels are filled and wired.
            selfDialog.Show(dialogparent);
        }


        /// <summary>
        /// Returns the component already present on the instantiated prefab; Show activates it.
        /// </summary>
        public static DedicateDialog create() {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/DedicateDialog");
            return Prirerex.Util.GetComponent<DedicateDialog>(obj);
        }
    }
}
