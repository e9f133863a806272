/*
 * Lets the player type a friend code, sends it with FriendCodePut and reports the outcome through
 * onSubmit. Show opens the dialog with OK disabled, and OnChangeInput trims and uppercases the
 * text and enables OK only at exactly 15 characters. A successful send passes the code to onSubmit
 * and closes. The back button may ask for confirmation and then passes null, so callers tell a
 * cancel from a submit by null.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{
    /// <summary>
    /// コード入力画面
    /// </summary>
    public class FriendcodeInputDialog : MonoBehaviour
    {
        public System.Action<string> onSubmit = null;

        Dialog dialog;
        UIInput uiInput;
        UIButton buttonOK;
        UIButton buttonBack;

        UILabel uiNotice;

        // 当ダイアログ用アセットホルダ
        public static AssetHolder asset;

        void Awake()
        {
            this.dialog = Util.GetComponent<Dialog>(this.gameObject);
            this.uiInput = Util.FindAndGetComponent<UIInput>(this.gameObject, "code/Label");
            this.buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_ok");
            this.buttonBack = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_return");

            GeneUtil._EventDelegate.Set(uiInput.onChange, OnChangeInput);
            GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
            GeneUtil._EventDelegate.Set(buttonBack.onClick, OnClickButtonBack);
        }

        public void Show(DialogParent dlgparent)
        {
            // OK starts disabled; OnChangeInput is what enables it.
            this.buttonOK.SetState(UIButtonColor.State.Disabled, true);
            this.buttonOK.isEnabled = false;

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
            // Nothing is sent unless onSubmit is set, so a caller must assign it before the player
            // presses OK.
            if (!string.IsNullOrEmpty(this.uiInput.value) &&
                this.onSubmit != null)
            {
                var webapi = new WebAPI();
                webapi.FriendCodePut(uiInput.value);
                webapi.RequestAllEnd(() =>
                {
                    // On success the home data's present count is taken from the response, then
                    // onSubmit runs before HideAndDestroy clears it.
                    WebAPI._HomeInfoData.present_num = WebAPI._FriendCodePutData.present_num;
                    this.onSubmit(uiInput.value);
                    this.HideAndDestroy();
                });

                webapi.SetErrorFunction((errno) => {
                    // Errors 760 and 110 show an OK-only message and return true to mark them
                    // handled here; any other code returns false. For 110 the text is replaced by
                    // the FriendCodeUsed message.
                    if (errno == 760 || errno == 110)
                    {
                        var msg = MessageDialog.MakeDialog();
                        msg.buttonStyle = MessageDialog.Style.OK;
                        msg.text = WebAPIStatus.Message(errno);

                        if (errno == 110)
                        {
                            msg.text = WebAPIStatus.Message(WebAPIStatus.CODE.FriendCodeUsed);
                        }

                        msg.Show(ErrorMessageUI.Get().dialogParent, (_button) => { });

                        return true;
                    }
                    return false;
                });
            }
        }

        void OnClickButtonBack()
        {
            CancelMessage();
        }
        void CancelMessage()
        {
            var webapi = new WebAPI();
            // Asks the server for message 42; an empty reply skips the confirmation step.
            webapi.TextMessage(42);
            webapi.RequestAllEnd(() => {
                if (!string.IsNullOrEmpty(WebAPI._TextMessageData.message))
                {
                    var msg = MessageDialog.MakeDialog();
                    msg.buttonStyle = MessageDialog.Style.OKCancel;
                    msg.text = WebAPI._TextMessageData.message;
                    // Only OK cancels; choosing Cancel leaves the input dialog open.
                    msg.Show(this.dialog.dialogParent, (btn) => {
                        if (btn == MessageDialog.Button.OK)
                        {
                            if (this.onSubmit != null){
                                this.onSubmit(null);
                            }
                            HideAndDestroy();
                        }
                    });
                }
                else
                {
                    if (this.onSubmit != null)
                    {
                        this.onSubmit(null);
                    }
                    HideAndDestroy();
                }
            });
        }

        void OnChangeInput()
        {
            // Example: pasting abcdefghijklmnopq (17 characters) leaves ABCDEFGHIJKLMNO, 15 long,
            // so OK becomes enabled; 14 characters keep it disabled.
            if (this.uiInput.value.Length > 15)
            {
                this.uiInput.value = this.uiInput.value.Substring(0, 15);
            }

            // 大文字に強制変換
            this.uiInput.value = this.uiInput.value.ToUpper();

            this.buttonOK.isEnabled = this.uiInput.value.Length == 15;
        }

        /// <summary>
        /// 基本機能：ダイアログを作成してそれを返す
        /// </summary>
        public static ReplacecodeInputDialog MakeDialog()
        {
            // Returns the ReplacecodeInputDialog component of that prefab rather than this class.
            var go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeInputDialog");   // assetHolder.Instantiate使わない理由：ResourcesからロードすることによってGetComponentでMissingにならず、適切に処理されてくれるから(MissingになってもMissingReference判定にしかならず、nullにはならない)
            return Util.GetComponent<ReplacecodeInputDialog>(go);							// 画面展開私クラスをアタッチしているComponentをReturn
        }

        /// <summary>
        /// 指定したオブジェクト配下で稼働させる
        /// </summary>
        public static void LoadAndShow(DialogParent dialogparent, System.Action<FriendcodeInputDialog> loadend = null)
        {
            const string path = "/Archive/Data/Friend/";
            const string file = "FriendcodeInputDialog";
            // Requires asset to be set; loadend runs before Show, which is the point to assign
            // onSubmit.
            GameObject go = asset.Instantiate<GameObject>(path + file);
            var dlg = Util.AddComponentIfNotExist<FriendcodeInputDialog>(go.gameObject);
            if (loadend != null) loadend(dlg);
            dlg.Show(dialogparent);
        }

    }
}
