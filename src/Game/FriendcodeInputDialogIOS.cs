/*
 * Shows a message with OK and back buttons and, on OK, passes a URL given by the caller to
 * onSubmit. SetParam supplies both the message and the URL, and OK submits the URL and closes.
 * Back fetches a confirmation text; if the player confirms, or if the text is empty, it submits
 * null and closes.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{
    /// <summary>
    /// コード入力画面
    /// </summary>
    public class FriendcodeInputDialogIOS : MonoBehaviour
    {
        public System.Action<string> onSubmit = null;

        Dialog dialog;
        UILabel label_common1;
        UIButton buttonOK;
        UIButton buttonBack;

        string message_text = string.Empty;
        string input_url = string.Empty;

        UILabel uiNotice;

        // 当ダイアログ用アセットホルダ
        public static AssetHolder asset;

        void Awake()
        {
            this.dialog = Util.GetComponent<Dialog>(this.gameObject);
            this.label_common1 = Util.FindAndGetComponent<UILabel>(this.gameObject, "label_common1");
            this.buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_ok");
            this.buttonBack = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_return");

            GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
            GeneUtil._EventDelegate.Set(buttonBack.onClick, OnClickButtonBack);
        }

        /// <summary>
        /// Writes into label_common1, which Awake assigns, so it must run after Awake.
        /// </summary>
        public void SetParam(string message, string url)
        {
            this.message_text = message;
            this.input_url = url;
            this.label_common1.text = message;
        }

        public void Show(DialogParent dlgparent)
        {
            Util.SetLayerRecursive(gameObject, dlgparent.gameObject.layer);
            this.dialog.Show(dlgparent);
        }

        public void HideAndDestroy()
        {
            this.onSubmit = null;
            this.dialog.HideAndDestroy();
        }

        void OnClickButtonOK()
        {
            if (this.onSubmit != null)
            {
                // Passes the stored URL, which stays an empty string if SetParam was never called.
                this.onSubmit(this.input_url);
            }
            HideAndDestroy();
        }

        void OnClickButtonBack()
        {
            CancelMessage();
        }
        void CancelMessage()
        {
            var webapi = new WebAPI();
            // Same confirmation flow as FriendcodeInputDialog: a non-empty message 42 asks
            // OK/Cancel, and an empty one cancels at once.
            webapi.TextMessage(42);
            webapi.RequestAllEnd(() => {
                if (!string.IsNullOrEmpty(WebAPI._TextMessageData.message))
                {
                    var msg = MessageDialog.MakeDialog();
                    msg.buttonStyle = MessageDialog.Style.OKCancel;
                    msg.text = WebAPI._TextMessageData.message;
                    // Cancel keeps the dialog open; OK submits null and closes.
                    msg.Show(this.dialog.dialogParent, (btn) => {
                        if (btn == MessageDialog.Button.OK)
                        {
                            if (this.onSubmit != null)
                            {
                                this.onSubmit(null);
                            }
                            HideAndDestroy();
                        }
                    });
                }
                else
                {
                    // An empty message skips the prompt and cancels directly.
                    if (this.onSubmit != null)
                    {
                        this.onSubmit(null);
                    }
                    HideAndDestroy();
                }
            });
        }

        /// <summary>
        /// 指定したオブジェクト配下で稼働させる
        /// </summary>
        public static void LoadAndShow(DialogParent dialogparent, System.Action<FriendcodeInputDialogIOS> loadend = null)
        {
            const string path = "/Archive/Data/Friend/";
            const string file = "FriendcodInput_ios_Dialog";
            // asset must be assigned beforehand; loadend runs before Show, so SetParam and
            // onSubmit can be set there.
            GameObject go = asset.Instantiate<GameObject>(path + file);
            FriendcodeInputDialogIOS dlg = Util.AddComponentIfNotExist<FriendcodeInputDialogIOS>(go.gameObject);
            if (loadend != null) loadend(dlg);
            dlg.Show(dialogparent);
        }

    }
}
