/*
 * Confirmation dialog with a cost count and OK and return buttons. A caller creates it, optionally
 * sets the count with SetParam, assigns onOK or onReturn, then calls Show. Show wires the buttons
 * and displays the dialog under a DialogParent, finding or creating one when none is passed. Each
 * button fires its callback at most once, clears it, and hides and destroys the dialog.
 */
using System;
using Prirerex;
using UnityEngine;

namespace Game {
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class CostConfirmDialog : MonoBehaviour {

        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;
       

        public Action onOK = null;
        public Action onReturn = null;

        void OnDestroy() {
           
        }

        void Awake() {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
        }

        /// <summary>
        /// Invokes onOK, clears it, then hides. onReturn is not fired on this path.
        /// </summary>
        void OnBtnOK() {
            if (onOK != null) {
                onOK();
            }
            onOK = null;

            selfDialog.HideAndDestroy();
        }

        void OnBtnReturn() {
            if (onReturn != null) {
                onReturn();
            }
            onReturn = null;

            selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Closes without firing either callback.
        /// </summary>
        public void EndDialog() {
            selfDialog.HideAndDestroy();
        }

        bool IsActiveButtonGetAll() {
            return false;
        }

        /// <summary>
        /// Writes the number into the count label. For example, 300 shows "300".
        /// </summary>
        public void SetParam(int dokuro_num) {
            Util.FindAndGetComponent<UILabel>(gameObject, "dokurog/icon/cnt").text = dokuro_num.ToString();
        }
        
        public void Show(Prirerex.DialogParent dialogparent = null) {

            if (dialogparent == null) {

                GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
                GameObject uiEffectObject = Prirerex.Util.Find(uiEffect,"UIEffectObject");

                GameObject dialogParentObject= Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
                if (dialogParentObject == null) {
                    dialogParentObject = new GameObject("DialogParent");

                    dialogParentObject.transform.parent = uiEffectObject.transform;
                    dialogParentObject.transform.localScale = Vector3.one;
                }

                dialogparent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObject);


            }
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

            // Buttons are wired inside Show, but the handlers read onOK and onReturn at click
            // time, so callbacks assigned after Show still run.
            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ConfirmMessage/btn_OK");
            GeneUtil.SetButtonScale(_btnOk);
            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.OK);
            GeneUtil._EventDelegate.Set(_btnOk.onClick, () => {
                OnBtnOK();
            });

            UIButton _btnReturn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject,"ConfirmMessage/btn_return");
            GeneUtil.SetButtonScale(_btnReturn);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });

            // Dialog.Show runs last, after activation and wiring.
            selfDialog.Show(dialogparent);

        }

        void OnDialogShowAnimationEnd() {
           
        }

        /// <summary>
        /// Returns the component already on the prefab. Unlike CommonMessageDialog.create it adds
        /// nothing and does not activate the object; Show does that.
        /// </summary>
        public static CostConfirmDialog create() {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/CostConfirmDialog");
            return Prirerex.Util.GetComponent<CostConfirmDialog>(obj);
        }
    }
}
