/*
 * Shows an event how-to dialog whose content is a texture downloaded from a URL. SetParamAndShow
 * starts GeneUtil.coTextureLoad and, once the texture arrives, sizes the image, its collider and
 * its scroll view, then calls Show. Show picks a parent when none is given, finding or creating a
 * DialogParent under UIEffectObject. It then applies the parent's layer, activates the object,
 * wires the close button and shows the dialog. The close button runs onClose before teardown,
 * while EndDialog tears down without it.
 */
using UnityEngine;
using System;

using WebAPIData;

namespace Game
{
    /// <summary>
    /// Awake fetches Prirerex.Dialog from this object, so the attribute guarantees it exists.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class EventHowToPlayingDialog : MonoBehaviour
    {
        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;

        /// <summary>
        /// Run by the close button before teardown; EndDialog skips it.
        /// </summary>
        public Action onClose;
        //--------------------------
        //--------------------------
        void OnDestroy()
        {
        }
        //--------------------------
        void Awake()
        {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
        }
        //--------------------------
        // 戻る
        //--------------------------
        void OnBtnReturn()
        {
            if (onClose != null)
            {
                onClose();
            }

            selfDialog.HideAndDestroy();
        }
        public void EndDialog()
        {
            selfDialog.HideAndDestroy();
        }
        private bool IsActiveButtonGetAll()
        {
            return false;
        }
        public void SetParamAndShow(string strURL, Prirerex.DialogParent dialogparent = null)
        {
            UITexture texItem = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject, "tex_eventimage");
            // The coroutine runs on this component, so the object must already be active, since
            // Unity cannot start coroutines on inactive objects; Show runs only after the texture
            // has loaded.
            StartCoroutine(GeneUtil.coTextureLoad(strURL, (tex)=>{
                texItem.mainTexture = tex;
                // Only the height follows the texture; the collider is then resized to the
                // widget's new size, and the scroll view is refreshed to fit the taller content.
                texItem.height = tex.height;
                texItem.gameObject.GetComponent<BoxCollider>().size = texItem.localSize;
                texItem.transform.parent.GetComponent<UIScrollView>().UpdatePosition();
                Show(dialogparent);
            }));
        }
        public void Show(Prirerex.DialogParent dialogparent = null)
        {
            // With no parent given, a DialogParent under "UI Effect/UIEffectObject" is reused or
            // created.
            if (dialogparent == null)
            {
                GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
                GameObject uiEffectObject = Prirerex.Util.Find(uiEffect, "UIEffectObject");
                GameObject dialogParentObject = Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
                if (dialogParentObject == null)
                {
                    // 作成したオブジェクトはUIEffectObjectの子にする
                    dialogParentObject = new GameObject("DialogParent");
                    dialogParentObject.transform.parent = uiEffectObject.transform;
                    // Setting transform.parent keeps the world scale, so the local scale is reset
                    // to one afterwards.
                    dialogParentObject.transform.localScale = Vector3.one;
                }
                // If the object already has a DialogParent component, that component is reused.
                dialogparent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObject);
            }
            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

            gameObject.SetActive(true);

            UIButton btnReturn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_close");
            GeneUtil.SetButtonScale(btnReturn);
            GeneUtil.SetButtonSe(btnReturn, GeneSound.SE.CANCEL);
            // The close handler is set again on every Show.
            GeneUtil._EventDelegate.Set(btnReturn.onClick, ()=>{
                OnBtnReturn();
            });

            selfDialog.Show(dialogparent);
        }
        //--------------------------
        //--------------------------
        void OnDialogShowAnimationEnd()
        {
            // ダイアログ表示演出終了時に呼ばれる
        }
        //--------------------------
        //--------------------------
        //--------------------------
        static public EventHowToPlayingDialog create()
        {
            // Uses GetComponent, so the prefab must already carry this component.
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Event/EventHowToPlayDialog");

            return Prirerex.Util.GetComponent<EventHowToPlayingDialog>(obj);
        }
    }
}
