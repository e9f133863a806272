/*
 * Shows a help detail dialog from the Help/HelpDetailCategory01 prefab, with a back button that
 * runs onReturn and then hides and destroys the dialog. Show falls back to the shared DialogParent
 * under UI Effect when no parent is given. HelpData is a plain record of an id, a title and a help
 * class name.
 */
using System;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Game {
    [RequireComponent(typeof(Dialog))]
    public class HelpDetailCategory01 : MonoBehaviour {
        private Dialog selfDialog = null;
        private DialogParent dialogParent = null;

        public Action onReturn;
        private void OnDestroy() {
        }

        private void Awake() {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
        }

        /// <summary>
        /// onReturn runs only when set, and the dialog is destroyed either way.
        /// </summary>
        private void OnBtnReturn() {
            if (onReturn != null) {
                onReturn();
            }
            selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Closes without calling onReturn.
        /// </summary>
        public void EndDialog() {
            selfDialog.HideAndDestroy();
        }

        private bool IsActiveButtonGetAll() {
            return false;
        }


        /// <summary>
        /// ヘルプ詳細ダイアログを出す処理
        /// </summary>
        /// <param name="dialogparent">親</param>
        public void Show(DialogParent dialogparent = null) {
            // Same fallback as GachaProbability.Show: find or create the DialogParent child under
            // UIEffectObject, then add the component if missing.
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
            // The whole hierarchy takes the parent's layer before activation.
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);


            UIButton btn_back= Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_back");
            GeneUtil.SetButtonScale(btn_back);
            GeneUtil.SetButtonSe(btn_back, GeneSound.SE.CANCEL, false);
            GeneUtil._EventDelegate.Set(btn_back.onClick, () => { OnBtnReturn(); });



            ////以下共通のもの
            selfDialog.Show(dialogparent);
        }

        private void OnDialogShowAnimationEnd() {

        }

        public static HelpDetailCategory01 create() {
            // Show must still be called on the returned component for the dialog to appear.
            GameObject obj = Util.ResourceInstantiate<GameObject>("Help/HelpDetailCategory01", true);
            return Util.GetComponent<HelpDetailCategory01>(obj);
        }

    }


 }
/// <summary>
/// Declared outside the Game namespace; it holds three strings and no behavior.
/// </summary>
public class HelpData
{
    public string id;
    public string title;
    public string help_class_name;
}
