/*
 * Shows an info dialog with a single OK button. create instantiates the prefab and makes sure it
 * carries this component. Show stores the Prirerex.Dialog and parent, copies the parent's layer,
 * activates the object, wires the button in Initialize, and then shows the dialog. Pressing the
 * button runs onReturn and then calls selfDialog.HideAndDestroy, so Show must run before any
 * press, since selfDialog is assigned only there.
 */
using UnityEngine;
using System;

namespace Game
{
    /// <summary>
    /// Show fetches Prirerex.Dialog from this object, so the attribute guarantees it exists.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class DokuroGoldInfoDialog : MonoBehaviour
    {
        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;

        /// <summary>
        /// Invoked before selfDialog.HideAndDestroy when the OK button is pressed.
        /// </summary>
        public Action onReturn;
        //--------------------------
        //--------------------------
        void Awake( )
        {
        }
        //--------------------------
        // 戻る
        //--------------------------
        void OnBtnReturn()
        {
            if( onReturn != null )
            {
                onReturn();
            }
            selfDialog.HideAndDestroy();
        }
        //--------------------------
        // ロード
        //--------------------------

        static Action bnr;
        public void WebLoad(Action end)
        {
            WebAPI _webapi = new WebAPI();
            _webapi.RequestAllEnd(()=>
            {
            });
        }
        //--------------------------
        // 初期化
        //--------------------------
        void Initialize()
        {
            UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "Button/btn_ok");
            // Adds the press-scale effect and the CLICK sound to the OK button before its click
            // handler is set.
            GeneUtil.SetButtonScale(btn);
            GeneUtil.SetButtonSe(btn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(btn.onClick, ()=>{
                OnBtnReturn();
            });
        }
        //--------------------------
        //--------------------------
        void Update()
        {
        }
        //--------------------------
        //--------------------------
        //--------------------------
        public void Show(Prirerex.DialogParent dialogparent)
        {
            // selfDialog is fetched on each Show rather than in Awake, so OnBtnReturn depends on
            // Show having run.
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
            dialogParent = dialogparent;

            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            // The object is activated before the button is wired and before the dialog is shown.
            gameObject.SetActive(true);
           
            Initialize();

            selfDialog.Show(dialogparent);
        }
        //--------------------------
        //--------------------------
        void OnDialogShowAnimationEnd()
        {
            // ダイアログ表示演出終了時に呼ばれる
        }
        //--------------------------
        // 生成
        //--------------------------
        static public DokuroGoldInfoDialog create()
        {
            // Loads the prefab from a Resources path and adds this component if the prefab lacks
            // it.
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/DokuroGoldInfoDialog");

            DokuroGoldInfoDialog dialog = Prirerex.Util.AddComponentIfNotExist<DokuroGoldInfoDialog>(obj);

            return dialog;
        }
    }
}
